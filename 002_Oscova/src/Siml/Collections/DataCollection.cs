/*
 * Keeps objects in the order they were added: Current is the last one or null when empty, and
 * Get<T> returns the first whose runtime type name equals T's.
 */
using System.Collections.Generic;
using System.Linq;

namespace Melrono.Bot.Siml.Collections {
  public class DataCollection {
    readonly List<object> list;

    internal DataCollection() {
      list = new List<object>();
    }

    public void Add(object data) {
      list.Add(data);
    }

    public object Current {
      get {
        return list.Any() ? list[list.Count - 1] : null;
      }
    }

    public T Get<T>() {
      foreach(var i in list) {
        // The full names must match exactly, so an instance of a subclass of T is skipped, and a
        // miss yields default(T).
        if(i.GetType().FullName == typeof (T).FullName) {
          return (T) i;
        }
      }
      return default(T);
    }
  }
}
