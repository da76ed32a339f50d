/*
 * Turns a map into a "map" element named after it, with one "item" element per entry holding its
 * content and value as attributes; a null map yields null.
 */
using System.Xml.Linq;
using Melrono.Bot.Siml.Interfaces;

namespace Melrono.Bot.Siml.Extensions
{
	public static class MapExtensions
	{
		public static XElement ToElement(this IMap map)
		{
			if(map==null) return null;
			var mapElement = new XElement("map");
			mapElement.Add(new XAttribute("name",map.Name));
			foreach(IMapItem mapItem in map)
			{
				// Volatile items are left out of the serialized element entirely.
				if(mapItem is IVolatile)
				    continue;
				var item = new XElement("item");
				item.Add(new XAttribute(Collections.SimlNames.Name,mapItem.Content));
				item.Add(new XAttribute("value",mapItem.Value));
				mapElement.Add(item);
			}
			return mapElement;
		}
	}
}
