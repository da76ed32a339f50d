/*
 * Event data pairing a user with an XML document whose concept elements are tagged with that
 * user's ID. The tagging happens once on construction and again on every document MergeWith
 * returns.
 */
using System;
using System.Xml.Linq;
using Melrono.Bot.Siml.Helper;

namespace Melrono.Bot.Siml.Events
{
	public class MemorizingEventArgs:EventArgs
	{
		#region Fields
		readonly BotUser _user;
		readonly XDocument _document;
		#endregion
		#region Constructors
		public MemorizingEventArgs(BotUser user, XDocument document)
		{
			_user=user;
			_document=document;
			AddUserToConcepts(Document);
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
		public XDocument MergeWith(XDocument userDocument)
		{
			var document = HelperUtility.MergeConcepts(Document, userDocument);
			AddUserToConcepts(document);
			return document;
		}
		/// <summary>
		/// Only direct children of the root named "concept" are touched, and a user attribute
		/// already present is kept; a document with no root is left unchanged.
		/// </summary>
		void AddUserToConcepts(XDocument document)
		{
			var learnElement = document.Root;
			if(null==learnElement) return;
			var categoryElements = learnElement.Elements("concept");
			foreach(var element in categoryElements)
            {
                if(element.Attribute("user")==null) element.Add(new XAttribute("user",User.ID));
			}
		}
		#endregion
	}
}
