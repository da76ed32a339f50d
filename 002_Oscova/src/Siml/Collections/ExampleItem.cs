/*
 * A search item built from a pattern text. Its marker starts null until ExampleCollection.Add
 * assigns one, and ToString shows the type name and pattern.
 */
using Melrono.Bot.Siml.Search;

namespace Melrono.Bot.Siml.Collections {
  public class ExampleItem : SearchItem {
    string marker;

    public ExampleItem(string pattern)
      : base(pattern) {
      marker = null;
    }

    internal string Marker {
      get {
        return marker;
      }
      set {
        marker = value;
      }
    }

    public override string ToString() {
      return string.Format("{0} ({1})", this.GetType().Name, this.Pattern);
    }
  }
}
