using System.Collections.Generic;

namespace Melrono.Bot.Oscova.Collections
{
    /// <summary>
    /// The texts of Oscova's messages by key.
    /// </summary>
    internal static class Localization
    {
        /// <summary>
        /// Keys compare case-sensitively, and an unknown key comes back unchanged. Texts with {0}
        /// are format strings. For example, QuickReplyUnsupported formatted with the Argu1 text
        /// gives "Quick replies are not supported in a dialog without an IntentAlias."
        /// </summary>
        private static readonly Dictionary<string, string> Texts = new Dictionary<string, string>
        {
            ["#Oscova.Exception.StateAlreadyExist"] = "An action with this ID already exists: ",
            ["#Oscova.Exception.QuickReplyUnsupported"] = "Quick replies are not supported {0}.",
            ["#Oscova.Exception.QuickReplyUnsupported.Argu1"] = "in a dialog without an IntentAlias",
            ["#Oscova.Warn.UnableToDisplayQuickReply"] = "The dialog has already been trained; the quick reply will not be available.",
            ["#Oscova.Warn.SynonymitizerDuplicateEntry"] = "The entry '{0}' already exists and is skipped.",
            ["#Oscova.Warn.DialogActionUnableToFind"] = "Unable to find the dialog action '{0}'.",
        };

        /// <summary>
        /// Gets the text of a key, or the key itself when it has none.
        /// </summary>
        public static string Get(string key) => Texts.TryGetValue(key, out string text) ? text : key;
    }
}
