/*
 * Event data holding the emotion before and after a change. The constructor sets both values once,
 * and they cannot be changed afterwards because the property setters are private.
 */
using System;
using Melrono.EmotionML;

namespace Melrono.Bot.Siml.Events
{
	public class EmotionChangedEventArgs:EventArgs
	{
		#region Fields
		Emotion _previous;
		Emotion _current;
		#endregion
		#region Constructors
		public EmotionChangedEventArgs(Emotion previous, Emotion current)
		{
			Previous=previous;
			Current=current;
		}
		#endregion
		#region Properties
		public Emotion Previous
		{
			get{ return _previous; }
			private set{ _previous=value; }
		}
		public Emotion Current
		{
			get{ return _current; }
			private set{ _current=value; }
		}
		#endregion
	}
}
