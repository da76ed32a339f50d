/*
 * Records chat interactions. The full list grows only when AllowInteractionStorage is on, while
 * Recent always holds up to ten of the newest items, newest at index 0. LowPrecicion is a separate
 * list exposed to callers.
 */
using System.Collections;
using System.Collections.Generic;

namespace Melrono.Bot.Siml.Collections {
  public class InteractionCollection : ICollection<InteractionItem> {
    readonly List<InteractionItem> list;
    readonly SimlBot bot;
    List<InteractionItem> recent;
    readonly List<InteractionItem> lowPrecicion;

    public InteractionCollection(SimlBot bot) {
      list = new List<InteractionItem>();
      Recent = new List<InteractionItem>();
      lowPrecicion = new List<InteractionItem>();

      this.bot = bot;
    }

    #region Implementation of IEnumerator

    public IEnumerator<InteractionItem> GetEnumerator() {
      return list.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator() {
      return GetEnumerator();
    }

    #endregion

    public List<InteractionItem> Recent {
      get {
        return recent;
      }
      // Other code in the assembly may swap this list, but Add and Clear dereference it, so it
      // must not be null.
      internal set {
        recent = value;
      }
    }

    public List<InteractionItem> LowPrecicion {
      get {
        return lowPrecicion;
      }
    }

    #region Implementation of ICollection<IInteraction>

    public void Add(InteractionItem interaction) {
      if(bot.Configuration.AllowInteractionStorage) {
        list.Add(interaction);
      }

      // Trimming to nine before inserting caps Recent at ten: with ten entries, the oldest at the
      // end is dropped and the new one goes first.
      while(Recent.Count >= 10) {
        Recent.RemoveAt(Recent.Count - 1);
      }
      Recent.Insert(0, interaction);
    }

    /// <summary>
    /// LowPrecicion is not cleared here.
    /// </summary>
    public void Clear() {
      list.Clear();
      Recent.Clear();
    }

    public bool Contains(InteractionItem item) {
      return list.Contains(item);
    }

    public void CopyTo(InteractionItem[] array, int arrayIndex) {
      list.CopyTo(array, arrayIndex);
    }

    /// <summary>
    /// Only the full list is affected; the item may still appear in Recent.
    /// </summary>
    public bool Remove(InteractionItem item) {
      return list.Remove(item);
    }

    public int Count {
      get {
        return list.Count;
      }
    }

    public bool IsReadOnly {
      get {
        return false;
      }
    }

    #endregion
  }

}
