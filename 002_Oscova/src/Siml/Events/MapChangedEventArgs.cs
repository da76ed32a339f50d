/*
 * Event data naming a map item and the MapChangedAction applied to it; both properties are
 * publicly settable and start unset.
 */
using System;
using Melrono.Bot.Siml.Interfaces;

namespace Melrono.Bot.Siml.Events
{
	public class MapChangedEventArgs:EventArgs
	{
		#region Fields
		IMapItem _item;
		MapChangedAction _action;
		#endregion

		#region Properties
		public IMapItem MapItem
		{
			get{ return _item; }
			set{ _item=value; }
		}
		public MapChangedAction Action
		{
			get{ return _action; }
			set{ _action=value; }
		}
		#endregion

	}
}
