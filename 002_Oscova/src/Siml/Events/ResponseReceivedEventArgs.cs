/*
 * Event data wrapping the ChatResult of a response; the constructor fixes the result, since its
 * setter is private.
 */
using System;

namespace Melrono.Bot.Siml.Events
{
	public class ResponseReceivedEventArgs:EventArgs
	{
		#region Fields
		ChatResult _chatResult;
		#endregion
		#region Constructors
		public ResponseReceivedEventArgs(ChatResult result)
		{
			Result=result;
		}
		#endregion
		#region Properties
		public ChatResult Result
		{
			get{ return _chatResult; }
			private set{ _chatResult=value; }
		}
		#endregion
	}
}
