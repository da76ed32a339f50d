/*
 * Keeps the quick replies that belong to one Dialog. Every add, including the two convenience
 * overloads, goes through Add(QuickReply), which checks the dialog first. A dialog without an
 * intent alias rejects quick replies with an exception, and a dialog that cannot show them only
 * triggers a warning.
 */
using Melrono.Bot.Oscova.Delegates;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Melrono.Bot.Oscova.Collections
{
    public class QuickReplyCollection : ICollection<QuickReply>
    {
        private readonly List<QuickReply> quickRepliesList;
        private readonly Dialog dialog;

        /// <summary>
        /// The dialog is read on every Add, so its IntentAlias and CanShowQuickReply state at that
        /// moment decide the outcome.
        /// </summary>
        public QuickReplyCollection(Dialog dialog)
        {
            this.dialog = dialog;
            quickRepliesList = new List<QuickReply>();
        }

        /// <summary>
        /// A reply built from a template expression and a fixed response string is routed through
        /// Add(QuickReply) so the dialog checks apply.
        /// </summary>
        public void Add(string templateExpression, string response)
        {
            QuickReply newQuickReply = new QuickReply(templateExpression, response);
            Add(newQuickReply);
        }

        /// <summary>
        /// Same as the string overload, but the reply is produced by a Responder delegate.
        /// </summary>
        public void Add(string templateExpression, Responder responder)
        {
            QuickReply newQuickReply = new QuickReply(templateExpression, responder);
            Add(newQuickReply);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<QuickReply> GetEnumerator()
        {
            return quickRepliesList.GetEnumerator();
        }

        public void Add(QuickReply item)
        {
            // A null or empty IntentAlias makes every add throw before anything is stored.
            if (string.IsNullOrEmpty(dialog.IntentAlias))
                throw new InvalidOperationException(
                    string.Format(Localization.Get("#Oscova.Exception.QuickReplyUnsupported"), Localization.Get("#Oscova.Exception.QuickReplyUnsupported.Argu1")));
            // This check does not block the add: the warning is logged and the reply is still
            // appended.
            if (dialog.CanShowQuickReply() == false)
                OscovaBot.Logger.Warn(Localization.Get("#Oscova.Warn.UnableToDisplayQuickReply"));
            quickRepliesList.Add(item);
        }

        public void Clear()
        {
            quickRepliesList.Clear();
        }

        public bool Contains(QuickReply item)
        {
            return quickRepliesList.Contains(item);
        }

        public void CopyTo(QuickReply[] array, int arrayIndex)
        {
            quickRepliesList.CopyTo(array, arrayIndex);
        }

        public bool Remove(QuickReply item)
        {
            return quickRepliesList.Remove(item);
        }

        public int Count => quickRepliesList.Count;

        public bool IsReadOnly => false;
    }
}
