using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Internal;
using System.Collections.Generic;
using System.Reflection;
using Melrono.Bot.Oscova.Attributes;

namespace Melrono.Bot.Oscova
{
    /// <summary>
    /// The Dialog class.    
    /// </summary>
    public abstract class Dialog
    {
        private string _intentAlias;
        private string _dialogName;
        private readonly QuickReplyCollection _quickReplies;
        private readonly List<ComponentInfo> _componentMethods;
        private readonly List<IntentInfo> _intents;
        private readonly List<IntentHandler> _conversations;

        /// <summary>
        /// The quick reply choices.
        /// </summary>
        public QuickReplyCollection QuickReplies => _quickReplies;

        internal List<ComponentInfo> ComponentMethods => _componentMethods;

        /// <summary>
        /// Gets name of the dialog or changes it if <c>Set</c> method is called. If you want to change name of intent expression, 
        /// please use <see cref="DialogAttribute"/>.
        /// </summary>
        public string DialogName
        {
            get
            {
                // The attribute is read on each access. A non-empty attribute name always
                // overrides the value given to the setter.
                var attribute = GetType().GetTypeInfo().GetCustomAttribute<DialogAttribute>();
                return !string.IsNullOrEmpty(attribute?.Name) ? attribute.Name : _dialogName;
            }
            set => _dialogName = value;
        }

        /// <summary>
        /// Alias name of intent that specifies it name on data sources. By default it is empty.
        /// </summary>
        public string IntentAlias
        {
            get
            {
                var attribute = GetType().GetTypeInfo().GetCustomAttribute<DialogAttribute>();
                // A non-empty IntentAlias on the attribute always overrides the value given to the
                // setter.
                return !string.IsNullOrEmpty(attribute?.IntentAlias) ? attribute.IntentAlias : _intentAlias;
            }
            set => _intentAlias = value;
        }

        internal List<IntentInfo> Intents => _intents;

        /// <summary>
        /// Gets the intents defined in SIML for this dialog.
        /// </summary>
        internal List<IntentHandler> Conversations => _conversations;

        /// <summary>
        /// Gets whether a quick reply added now becomes an intent: only until the dialog has been trained.
        /// </summary>
        internal bool CanShowQuickReply() => _intents.Count == 0;

        /// <summary>
        /// Initializes an instance of <see cref="Dialog"/>
        /// </summary>         
        protected Dialog()
        {
            _intents = new List<IntentInfo>();
            _conversations = new List<IntentHandler>();
            _componentMethods = new List<ComponentInfo>();
            _quickReplies = new QuickReplyCollection(this);
            // By default the name is the runtime type's name, that is, the subclass's name.
            _dialogName = GetType().Name;
            // The alias is empty, not null, until it is set.
            _intentAlias = string.Empty;
        }
    }
}
