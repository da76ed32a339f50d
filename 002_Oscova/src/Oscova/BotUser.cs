/*
 * Represents one user talking to the bot and keeps that user's context, settings, variables,
 * per-intent hit counts and request and response history. Responses reach the user through
 * FullfillResult, which raises ResponseReceived and, if configured, records them. Delayed
 * responses are parked with a running stopwatch and released by the bot's shared timer tick once
 * their delay has passed.
 */
using Melrono.Bot.Common.Interfaces;
using Melrono.Bot.Oscova.Events;
using Melrono.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melrono.Bot.Oscova
{
	public sealed class BotUser : IBotUserWithSettings
	{
		private readonly List<UnqueuedResponse> unqueuedResponses;
		/// <summary>
		/// Keys compare case-insensitively, so "Greet" and "greet" count toward the same intent.
		/// </summary>
		private readonly Dictionary<string, int> IntentFrequency;

		internal readonly LinkedList<Request> requestHistory;
		internal readonly LinkedList<Response> responseHistory;
		private readonly HashSet<string> contextFallbacks;
		private readonly OscovaBot bot;
		private DateTime lastInteractionTime;
		private string id;
		private readonly Melrono.Bot.Common.UserSettings settings;
		private readonly Melrono.Bot.Common.VarSettings vars;
		private readonly Context context;

		/// <summary>
		/// Returns the count after this hit: the first call for a name stores and returns 1, and
		/// the next returns 2.
		/// </summary>
		internal int IncrementIntentFrequency(string intentUniqueName)
		{
			if (!this.IntentFrequency.ContainsKey(intentUniqueName)) { this.IntentFrequency.Add(intentUniqueName, 1); return 1; }

			this.IntentFrequency[intentUniqueName] = this.IntentFrequency[intentUniqueName] + 1;

			return this.IntentFrequency[intentUniqueName];
		}

		internal BotUser(OscovaBot bot, string userId)
		{
			this.contextFallbacks = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			this.requestHistory = new LinkedList<Request>();
			this.responseHistory = new LinkedList<Response>();
			this.unqueuedResponses = new List<UnqueuedResponse>();
			this.IntentFrequency = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
			this.bot = bot;
			this.ID = userId;
			this.context = new Context(bot);
			this.settings = new Common.UserSettings();
			this.vars = new Common.VarSettings();
			this.LastInteractionTime = DateTime.Now;

			this.bot.Timer.Tick += OnTimerTick;

			// Defaults are loaded before the built-in entries below, which compute their values at
			// each lookup rather than at construction.
			this.Settings.Load(bot.DefaultUserSettings);

			this.Settings.Add(Constants.UserIdSetting, () => this.ID);
			this.Settings.Add(Constants.UserIsMainSetting, () => this.IsMain.ToString());
			this.Settings.Add(Constants.UserLastInputSetting, () =>
			{
				// An empty history yields an empty string instead of reading a missing first node.
				if (this.requestHistory.Count == 0) return string.Empty;
				else return this.requestHistory.First.Value.Text;
			});
		}

		internal HashSet<string> ActiveContextualFallbacks { get { return this.contextFallbacks; } }
		internal OscovaBot OwningBot { get { return this.bot; } }

		internal void FullfillResult(Response response)
		{
			// Listeners are notified before the response is stored, so a handler reading Responses
			// will not yet see it.
			this.ResponseReceived?.Invoke(this, new ResponseReceivedEventArgs(response));
			
			if (this.bot.Configuration.StoreUserHistory)
				this.responseHistory.AddFirst(response, this.bot.Configuration.UserHistoryLimit);
		}

		/// <summary>
		/// The stopwatch starts now, so the delay counts from enqueueing, not from the next timer
		/// tick.
		/// </summary>
		internal void AddDelayedResult(Response response, TimeSpan delay)
		{
			System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
			sw.Start();
			this.unqueuedResponses.Add(new UnqueuedResponse(response, delay, sw));
		}



		public DateTime LastInteractionTime { get { return lastInteractionTime; } internal set { lastInteractionTime = value; } }
		public string ID { get { return id; } internal set { id = value; } }
		public bool IsMain { get { return this.ID == this.bot.MainUser.ID; } }
		public IEnumerable<Request> Requests { get { return this.requestHistory; } }
		public IEnumerable<Response> Responses { get { return this.responseHistory; } }
		public Request CreateRequest() { return this.CreateRequest(string.Empty); }
		public Request CreateRequest(string message) { return new Request(this.bot, this) { Text = message }; }
		public Common.UserSettings Settings { get { return settings; } }
		public Common.VarSettings Vars { get { return vars; } }
		public Context Context { get { return context; } }

		public event EventHandler<ResponseReceivedEventArgs> ResponseReceived;

		private void OnTimerTick(object sender, EventArgs e)
		{
			// Iterates a copy so entries can be removed from the live list inside the loop; a
			// response fires on the first tick at or after its delay, so it can arrive up to one
			// tick interval late.
			foreach (UnqueuedResponse delayedResult in this.unqueuedResponses.ToList())
			{
				if (delayedResult.watch.ElapsedMilliseconds >= delayedResult.time.TotalMilliseconds)
				{
					this.FullfillResult(delayedResult.response);
					this.unqueuedResponses.Remove(delayedResult);
				}
			}
		}
	}
}
