/*
 * A named lookup of map items keyed by their Content, with keys compared case-insensitively. Every
 * add, replace, removal and clear raises Changed with the matching MapChangedAction, so listeners
 * can follow the contents. Items added by the string overload are wrapped in MapItem.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Melrono.Bot.Siml.Events;
using Melrono.Bot.Siml.Interfaces;
using Melrono.Utilities.Extensions;

namespace Melrono.Bot.Siml.Collections {
  public class Map : IMap {
    readonly Dictionary<string, IMapItem> dictionary;
    readonly string name;

    public Map(string mapName) {
      name = mapName;
      dictionary = new Dictionary<string, IMapItem>(StringComparer.OrdinalIgnoreCase);
    }

    #region Implementation of IEnumerable

    /// <summary>
    /// The Add action is raised whether or not this content was already present.
    /// </summary>
    public void Add(IMapItem mapItem) {
      dictionary.Put(mapItem.Content, mapItem);
      MapChangedEventArgs e = new MapChangedEventArgs {
        MapItem = mapItem,
        Action = MapChangedAction.Add
      };
      OnUpdate(e);
    }

    #endregion

    public void Add(string content, string value) {
      var mapItem = new MapItem(content, value);
      Add(mapItem);
    }

    #region Implementation of ICollection<IMapItem>

    /// <summary>
    /// The Reset event carries no MapItem.
    /// </summary>
    public void Clear() {
      dictionary.Clear();
      MapChangedEventArgs e = new MapChangedEventArgs {
        Action = MapChangedAction.Reset
      };
      OnUpdate(e);
    }

    /// <summary>
    /// Matches by Content key alone, so a different item with the same content counts as contained.
    /// </summary>
    public bool Contains(IMapItem item) {
      return dictionary.ContainsKey(item.Content);
    }

    public void CopyTo(IMapItem[] array, int arrayIndex) {
      dictionary.Values.CopyTo(array, arrayIndex);
    }

    public bool Remove(IMapItem mapItem) {
      bool result = dictionary.Remove(mapItem.Content);
      if(result) {
        MapChangedEventArgs e = new MapChangedEventArgs {
          MapItem = mapItem,
          Action = MapChangedAction.Remove
        };
        OnUpdate(e);
      }
      return result;
    }

    /// <summary>
    /// The loop returns on its first pass, so it acts as an if. It fetches the stored item so that
    /// the Remove event carries that instance rather than just the key.
    /// </summary>
    public bool Remove(string content) {
      while(Contains(content)) {
        IMapItem item = this[content];
        return Remove(item);
      }
      return false;
    }

    public int Count {
      get {
        return dictionary.Count;
      }
    }

    public bool IsReadOnly {
      get {
        return false;
      }
    }

    #endregion

    #region Implementation of IMap

    public bool Contains(string content) {
      return dictionary.ContainsKey(content);
    }

    /// <summary>
    /// The getter throws KeyNotFoundException when the content is missing. When the content is
    /// absent, the setter delegates to Add, which keys by value.Content and raises Add instead of
    /// Replace.
    /// </summary>
    public IMapItem this[string content] {
      get {
        return dictionary[content];
      }
      set {
        if(Contains(content)) {
          dictionary[content] = value;
          MapChangedEventArgs e = new MapChangedEventArgs {
            MapItem = value,
            Action = MapChangedAction.Replace
          };
          OnUpdate(e);
        } else {
          Add(value);
        }
      }
    }

    public IEnumerable<string> Contents {
      get {
        return dictionary.Keys;
      }
    }

    public string Name {
      get {
        return name;
      }
    }

    #endregion

    #region Implementation of ICollection<IMapItem>

    public event EventHandler<MapChangedEventArgs> Changed;

    /// <summary>
    /// Changed is raised only when at least one handler is attached.
    /// </summary>
    void OnUpdate(MapChangedEventArgs s) {
      if(Changed != null) {
        Changed(this, s);
      }
    }

    public IEnumerator<IMapItem> GetEnumerator() {
      return dictionary.Values.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator() {
      return GetEnumerator();
    }

    #endregion
  }
}
