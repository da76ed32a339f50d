using System.Collections;
using System.Collections.Generic;
using Melrono.Bot.Oscova.Internal;

namespace Melrono.Bot.Oscova.Collections
{
    /// <summary>
    /// The dialogs of a bot, with the intents and expressions that training builds from them.
    /// </summary>
    public class DialogCollection : IEnumerable<Dialog>
    {
        private readonly List<Dialog> _dialogs;

        internal DialogCollection(OscovaBot bot)
        {
            _dialogs = new List<Dialog>();
            Expressions = new List<ExpressionInfo>();
            Intents = new List<IntentInfo>();
        }

        internal List<ExpressionInfo> Expressions { get; }

        internal List<IntentInfo> Intents { get; }

        /// <summary>
        /// Gets whether any intent has been built to handle the user's input.
        /// </summary>
        public bool HasInputHandlers => Intents.Count > 0;

        public int Count => _dialogs.Count;

        /// <summary>
        /// Adds a dialog. Dialogs with the same intent alias cannot co-exist: the added one replaces the other.
        /// </summary>
        public void Add(Dialog dialog)
        {
            if (!string.IsNullOrEmpty(dialog.IntentAlias))
            {
                // Aliases are compared with ordinal, case-sensitive equality. Dialogs without an
                // alias never replace one another, so any number of them can coexist.
                _dialogs.RemoveAll(d => d.IntentAlias == dialog.IntentAlias);
            }
            // The new dialog is always appended, so a replacement moves to the end instead of
            // taking the old one's place.
            _dialogs.Add(dialog);
        }

        public IEnumerator<Dialog> GetEnumerator() => _dialogs.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
