/*
 * Event data pairing a bot user with an XML document, both kept in read-only fields set by the
 * constructor.
 */
using System;
using System.Xml.Linq;
using Melrono.Bot.Siml.Helper;

namespace Melrono.Bot.Siml.Events
{
	public class LearningEventArgs:EventArgs
	{
		#region Fields
		readonly BotUser _user;
		readonly XDocument _document;
		#endregion
		#region Constructors
		public LearningEventArgs(BotUser user, XDocument document)
		{
			_user=user;
			_document=document;
		}
		#endregion
		#region Properties
		public BotUser User
		{
			get{return _user;}
		}
		public XDocument Document
		{
			get{return _document;}
		}
		#endregion
		#region Methods
		/// <summary>
		/// Returns what HelperUtility.MergeConcepts builds from this event's document and the given
		/// one; Document itself keeps its reference.
		/// </summary>
		public XDocument MergeWith(XDocument userDocument)
		{
			return HelperUtility.MergeConcepts(Document, userDocument);
		}
		#endregion
	}
}
