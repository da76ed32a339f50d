/*
 * Holds a user's named context items in a case-insensitive dictionary, together with shared
 * entities, shared data, short-term entities and the current intent. Items are added by name or by
 * enum value; an item replaces any item of the same name and its timer starts.
 * RemoveDisactiveContext checks each item's activity and purges the inactive ones.
 */
using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Delegates;
using Melrono.Bot.Oscova.Internal;
using Melrono.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Melrono.Bot.Oscova
{
	public sealed class Context : ICollection<ContextItem>
	{
		private readonly Dictionary<string, ContextItem> items;
		private readonly OscovaBot bot;
		private readonly EntityCollection shortTermEntities;
		private IntentInfo intent;
		private readonly string requestID;
		private readonly EntityCollection sharedEntities;
		private readonly GenericCollection<object> sharedData;

		internal Context(OscovaBot bot)
		{
			this.bot = bot;
			this.items = new Dictionary<string, ContextItem>(StringComparer.OrdinalIgnoreCase);
			this.sharedData = new GenericCollection<object>();
			this.sharedEntities = new EntityCollection();
			this.shortTermEntities = new EntityCollection();
			// A fresh identifier is generated once for each Context instance and never changes
			// afterwards.
			this.requestID = Utility.Text.GetUniqueId();
		}

		private OscovaBot AttachedBot { get { return bot; } }
		internal EntityCollection ShortTermEntities { get { return shortTermEntities; } }
		internal IntentInfo Intent { get { return intent; } set { intent = value; } }
		internal string RequestID { get { return requestID; } }

		internal void RemoveDisactiveContext()
		{
			// Works on a snapshot list, because removing from the dictionary while enumerating it
			// would fail.
			foreach (ContextItem ctx in this.ToList())
			{
				if (!ctx.IsActive)
				{
					OscovaBot.Logger.Info<Context>(string.Format(Constants.ContextExpired, ctx.Name));
					this.Remove(ctx);
				}
			}
		}


		/// <summary>
		/// Dictionary indexing: an unknown name throws rather than returning null, so check
		/// Contains first.
		/// </summary>
		public ContextItem this[string name] { get { return this.items[name]; } }
		public ContextItem this[Enum enumValue] { get { return this[enumValue.ToString()]; } }

		public IEnumerator<ContextItem> GetEnumerator()
		{
			return this.items.Values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public void Add(ContextItem item)
		{
			// When the name exists, the Remove call in the condition deletes the old item and
			// returns true, so control falls to the else branch and the new item takes its place.
			if (this.items.ContainsKey(item.Name) && !this.items.Remove(item.Name))
				this.items.Add(item.Name, item);
			else
				this.items.Add(item.Name, item);

			OscovaBot.Logger.Info<Context>(string.Format(Constants.ContextAdded, item.Name));

			// The timer starts after the item is stored, so re-adding a name restarts its lifespan
			// with the new item.
			item.StartTimer();
		}

		public void Add(string contextName, int lifeSpan)
		{
			ContextItem item = new ContextItem(contextName, lifeSpan);
			this.Add(item);
		}

		/// <summary>
		/// Without an explicit lifespan, the configuration's ContextLifespan applies, which is five
		/// by default.
		/// </summary>
		public void Add(string contextName) { this.Add(contextName, this.AttachedBot.Configuration.ContextLifespan); }
		public void Add(Enum enumValue, int lifespan) { this.Add(enumValue.ToString(), lifespan); }
		public void Add(Enum enumValue) { this.Add(enumValue.ToString()); }
		/// <summary>
		/// The provider is set on the stored item, which is looked up by name after adding.
		/// </summary>
		public void Add(string contextName, IsActiveProvider isActiveProvider) { this.Add(contextName); this[contextName].IsActiveProvider = isActiveProvider; }
		public void Add(Enum enumValue, IsActiveProvider isActiveProvider) { this.Add(enumValue); this[enumValue].IsActiveProvider = isActiveProvider; }

		public void Clear()
		{
			this.items.Clear();
		}

		/// <summary>
		/// Matches by name only, so a different item with the same name counts as contained.
		/// </summary>
		public bool Contains(ContextItem item)
		{
			return this.items.ContainsKey(item.Name);
		}

		public bool Contains(string name)
		{
			return this.items.ContainsKey(name);
		}

		public bool Contains(Enum enumValue)
		{
			return this.Contains(enumValue.ToString());
		}

		public void CopyTo(ContextItem[] array, int arrayIndex)
		{
			this.items.Values.CopyTo(array, arrayIndex);
		}

		public bool Remove(ContextItem item)
		{
			return this.Remove(item.Name);
		}

		public bool Remove(string name)
		{
			// The log entry is written even if the name is absent, in which case Remove returns
			// false.
			OscovaBot.Logger.Info<Context>(string.Format(Constants.ContextRemoved, name));
			return this.items.Remove(name);
		}

		public int Count { get { return this.items.Count; } }
		public bool IsReadOnly { get { return false; } }
		public EntityCollection SharedEntities { get { return sharedEntities; } }
		public GenericCollection<object> SharedData { get { return sharedData; } }
	}
}
