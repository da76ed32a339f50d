/*
 * Keeps a bot's named word maps, keyed without regard to case, and uses them to rewrite text. Maps
 * are filled from markup elements. An element with a pair attribute also fills a second map with
 * reversed entries, and that pairing is remembered so GetDocument writes only the source map back
 * out. Transform replaces each entry's matched words in a message, or hands the work to the parent
 * bot when the parent has the named map. Add, Remove, Clear and the indexer setter raise
 * CollectionChanged, while maps created from markup go straight into the dictionary and raise no
 * event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Melrono.Utilities;
using Melrono.Utilities.Extensions;
using Newtonsoft.Json;
using Melrono.Bot.Siml.Events;
using Melrono.Bot.Siml.Extensions;
using Melrono.Bot.Siml.Interfaces;

namespace Melrono.Bot.Siml.Collections
{
	public class MapCollection : ICollection<IMap>
	{
		private readonly Dictionary<string, IMap> _maps;
		/// <summary>
		/// Maps a source map name to the name of the map filled with its reversed entries;
		/// GetDocument reads it to decide what to write.
		/// </summary>
		private readonly Dictionary<string, string> _pairedMaps; 
		private readonly SimlBot _mainBot;
		private bool _overridable;

		public MapCollection(SimlBot mainBot)
		{
			_mainBot = mainBot;
			IsOverridable = false;
			_maps = new Dictionary<string, IMap>(StringComparer.OrdinalIgnoreCase);
			_pairedMaps = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		}

		private bool AllowMaps()
		{
			// Both the configured limit and the switch must allow it; only the markup Add checks
			// this, once per element, before either map of a pair is created.
			bool hasAdditionalMaps = _maps.Count < _mainBot.Configuration.MapLimit;
			bool allowMaps = _mainBot.Configuration.AllowMaps;
			return hasAdditionalMaps && allowMaps;
		}

		public void Add(XElement mapElement)
		{
			try
			{
				if (!AllowMaps()) return;
				XAttribute nameAttribute;
				XAttribute mapNameAttribute = mapElement.Attribute(SimlNames.Name);
				if (mapNameAttribute == null) return;

				string mapName1 = mapNameAttribute.Value;
				IMap map1 = new Map(mapName1);
				// Reusing an existing map lets several elements with the same name add entries to
				// one map.
				if (_maps.ContainsKey(mapName1))
				{
					map1 = this[mapName1];
				}
				else
				{
					_maps.Add(mapName1, map1);
				}

				foreach (XElement item in mapElement.Elements(SimlNames.Item))
				{
					nameAttribute = item.Attribute(SimlNames.Name);
					if ((nameAttribute != null))
					{
						string name = nameAttribute.Value;
						// The value attribute wins and the element text is the fallback, so an
						// item named u with no value attribute and text you gives Content u and
						// Value you.
						string value = item.Attribute(SimlNames.Value)?.Value ?? item.Value;

						var mi = new MapItem(name, value);
						if (!map1.Contains(name))
						{
							map1.Add(mi);
						}
						else
						{
							// A duplicate name keeps the first entry unless the collection is
							// overridable.
							if (IsOverridable)
							{
								map1[name] = mi;
							}
						}
					}
				}

				XAttribute mapPair = mapElement.Attribute(SimlNames.Pair);
				if (mapPair == null) return;

				// GetDocument relies on this record to skip the pair map and write the pair
				// attribute on the source map instead.
				_pairedMaps[mapName1] = mapPair.Value;
				string mapName2 = mapPair.Value;
				IMap map2 = new Map(mapName2);
				if (_maps.ContainsKey(mapName2))
				{
					map2 = this[mapName2];
				}
				else
				{
					_maps.Add(mapName2, map2);
				}

				// Each entry is reversed so its Value becomes the new Content: u to you in the
				// first map gives Content you, Value u in the second. All of the first map is
				// walked, including entries from earlier elements, and values already in the
				// second map are skipped.
				foreach (IMapItem mapEntry in map1)
				{
					if (!map2.Contains(mapEntry.Value))
					{
						var mapItem = new MapItem(mapEntry.Value, mapEntry.Content);
						map2.Add(mapItem);
					}
				}
			}
			catch (Exception ex)
			{
				// Failures are logged and swallowed, and a map already added above stays in the
				// collection.
				SimlBot.Logger.Error(ex);
			}
		}

		public bool IsOverridable
		{
			get { return _overridable; }
			set { _overridable = value; }
		}

		/// <summary>
		/// Returns null for an unknown name rather than throwing.
		/// </summary>
		public IMap this[string mapName]
		{
			get
			{
				if (_maps.ContainsKey(mapName))
				{
					return _maps[mapName];
				}
				return null;
			}
			set
			{
				if (_maps.ContainsKey(mapName))
				{
					_maps[mapName] = value;
					var args = new MapCollectionChangedEventArgs
					{
						Map = value,
						EffectOnCollection = MapCollectionEffect.MapUpdated
					};
					OnChanged(args);

					return;
				}
				// For a new name the map is stored under its own Name, not under mapName, and
				// MapAdded is raised.
				Add(value);
			}
		}

		public bool Contains(string mapName)
		{
			return _maps.ContainsKey(mapName);
		}

		/// <summary>
		/// Replaces every whole-word, case-insensitive occurrence of each entry's Content with its
		/// Value. For example, with u mapped to you, "are u ok" matches \bu\b and becomes "are you
		/// ok" once the markers are removed.
		/// </summary>
		public string Transform(Context context, string mapName)
		{
            var st = Performance.PerformanceWatch.Start();
            string message = context.Element.Value;
			string marker = Utility.Text.GetMarker();
			try
			{
                // When the parent bot has the map, the parent's Transform does all the work,
                // including the timing stats.
                if (_mainBot.Configuration.HasParent && _mainBot.Configuration.UseParentMaps && _mainBot.Configuration.ParentBot.Maps.Contains(mapName))
                {
                    return _mainBot.Configuration.ParentBot.Maps.Transform(context, mapName);                    
                }
                
                // The map is read through the bot's collection. An unknown name gives null here,
                // so the loop throws, and the caught error leaves the message without
                // replacements.
                foreach (var mapEntry in _mainBot.Maps[mapName])
                {
                    string escapedVal = Regex.Escape(mapEntry.Content);
                    string pattern = "\\b" + escapedVal.Trim() + "\\b";
                    // Dollar signs are doubled so Regex.Replace inserts them literally instead of
                    // reading them as group references, and the wrapping markers are stripped
                    // before returning.
                    string result = marker + mapEntry.Value.Replace("$", "$$") + marker;
                    message = Regex.Replace(message, pattern, result, RegexOptions.IgnoreCase);
                }

                // Timing is recorded only when every replacement succeeded.
                var time = st.TotalMilliseconds;
                _mainBot.Stats.RegisterMappingTime(time);
                context.Request.SpeedStats.MappingTime = time;
            }
			catch (Exception ex)
			{
                SimlBot.Logger.Error(ex);
			}
			return message.Replace(marker, "");
		}

		public IEnumerator<IMap> GetEnumerator()
		{
			return _maps.Values.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Throws if a map with the same name, ignoring case, is already stored.
		/// </summary>
		public void Add(IMap item)
		{
			_maps.Add(item.Name, item);
			var args = new MapCollectionChangedEventArgs
			{
				Map = item,
				EffectOnCollection = MapCollectionEffect.MapAdded
			};
			OnChanged(args);
		}

		public void Clear()
		{
			_maps.Clear();
			var args = new MapCollectionChangedEventArgs
			{
				EffectOnCollection = MapCollectionEffect.CollectionCleared
			};
			OnChanged(args);
		}

		public bool Contains(IMap item)
		{
			return _maps.ContainsValue(item);
		}

		public void CopyTo(IMap[] array, int arrayIndex)
		{
			_maps.Values.CopyTo(array, arrayIndex);
		}

		public bool Remove(IMap item)
		{
			// The event fires even when no map was removed, so only the return value tells whether
			// one was.
			bool result = _maps.Remove(item.Name);
			var args = new MapCollectionChangedEventArgs
			{
				Map = item,
				EffectOnCollection = MapCollectionEffect.MapRemoved
			};
			OnChanged(args);
			return result;
		}

		public int Count
		{
			get { return _maps.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public XDocument GetDocument()
		{
			XDocument document = new XDocument(new XElement(SimlNames.Maps));
			foreach (IMap map in _maps.Values)
			{
				// Pair targets are rebuilt from the pair attribute on load, so only their source
				// map is written.
				if (_pairedMaps.ContainsValue(map.Name))
				    continue;
				var mapElement = map.ToElement();
				string pairName;
				if (_pairedMaps.TryGetValue(map.Name, out pairName))
				{
					mapElement.Add(new XAttribute(SimlNames.Pair, pairName));						
				}

				document.Root?.Add(mapElement);
			}
			return document;
		}

		public event EventHandler<MapCollectionChangedEventArgs> CollectionChanged;

		private void OnChanged(MapCollectionChangedEventArgs e)
		{
			EventHandler<MapCollectionChangedEventArgs> handler = CollectionChanged;
			handler?.Invoke(this, e);
		}
	}
}
