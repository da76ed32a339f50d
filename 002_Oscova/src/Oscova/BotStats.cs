/*
 * Collects per-bot statistics. Counts of dialogs, intents, recognizers, filters and actions are
 * read live from the bot on every access. Timings are kept as running averages, and node, word and
 * evaluation totals are sums that internal code feeds in.
 */
using System;

namespace Melrono.Bot.Oscova
{
	public class BotStats
	{
		private readonly OscovaBot bot;
		private TimeSpan processingTime;
		private TimeSpan normalizationTime;
		private TimeSpan tokenizationTime;
		private TimeSpan entityTime;
		/// <summary>
		/// Sample counters start at one, so the first recorded span divides by one and becomes the
		/// average outright.
		/// </summary>
		private int processingSamples = 1;
		private int normalizationSamples = 1;
		private int tokenizationSamples = 1;
		private int entityExtractionSamples = 1;

		internal BotStats(OscovaBot bot)
		{
			this.bot = bot;
		}

		/// <summary>
		/// Incremental mean: avg += (span - avg) / n, then n grows. With spans of 10 ms then 20 ms,
		/// the average goes 0 → 10 → 10 + (20 - 10) / 2 = 15 ms, without storing past samples.
		/// </summary>
		internal void SetProcessingTime(TimeSpan span)
		{
			this.ProcessingTime = TimeSpan.FromMilliseconds(this.ProcessingTime.TotalMilliseconds + (span.TotalMilliseconds - this.ProcessingTime.TotalMilliseconds) / processingSamples);
			processingSamples++;
		}

		internal void IncrementSimlNodeCount(int count) { this.SimlNodeCount += count; }
		internal void IncrementWordCount(int count) { this.WordCount += count; }
		internal void IncrementEvaluationCount(int count) { this.EvaluationCount += count; }

		/// <summary>
		/// Same running-mean update as processing time, with its own sample counter.
		/// </summary>
		internal void SetNormalizationTime(TimeSpan span)
		{
			this.NormalizationTime = TimeSpan.FromMilliseconds(this.NormalizationTime.TotalMilliseconds + (span.TotalMilliseconds - this.NormalizationTime.TotalMilliseconds) / normalizationSamples);
			normalizationSamples++;
		}

		internal void SetTokenizationTime(TimeSpan span)
		{
			this.TokenizationTime = TimeSpan.FromMilliseconds(this.TokenizationTime.TotalMilliseconds + (span.TotalMilliseconds - this.TokenizationTime.TotalMilliseconds) / tokenizationSamples);
			tokenizationSamples++;
		}

		internal void SetEntityExtractionTime(TimeSpan span)
		{
			this.EntityExtractionTime = TimeSpan.FromMilliseconds(this.EntityExtractionTime.TotalMilliseconds + (span.TotalMilliseconds - this.EntityExtractionTime.TotalMilliseconds) / entityExtractionSamples);
			entityExtractionSamples++;
		}

		/// <summary>
		/// Not cached: each read goes through the bot's current dialog collection, so it reflects
		/// additions made since construction.
		/// </summary>
		public int DialogCount { get { return this.bot.Dialogs.Count; } }
		public int IntentCount { get { return this.bot.Dialogs.Intents.Count; } }
		public int ExpressionCount { get { return this.bot.Dialogs.Expressions.Count; } }
		public int RecognizerCount { get { return this.bot.Recognizers.Count; } }
		public int FilterCount { get { return this.bot.Language.Filters.Count; } }
		public int ActionCount { get { return this.bot.Actions.Count; } }
		public TimeSpan ProcessingTime { get { return processingTime; } private set { processingTime = value; } }
		public TimeSpan NormalizationTime { get { return normalizationTime; } private set { normalizationTime = value; } }
		public TimeSpan TokenizationTime { get { return tokenizationTime; } private set { tokenizationTime = value; } }
		public TimeSpan EntityExtractionTime { get { return entityTime; } private set { entityTime = value; } }
		public int SimlNodeCount { get; private set; }
		public int WordCount { get; private set; }
		public int EvaluationCount { get; private set; }
	}
}
