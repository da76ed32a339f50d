using System;

namespace Melrono.Bot.Oscova.Attributes
{
    /// <summary>
    /// Several prompts may decorate one method, for example one for each missing entity type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class PromptAttribute : Attribute
    {
        private readonly string _missingEntityType;
        private readonly string _prompt;
        private string _context;

        /// <summary>
        /// Initializes a new instance of <see cref="PromptAttribute"/>
        /// </summary>
        /// <param name="missingEntityType">Type of the missing entity.</param>
        /// <param name="promptMessage">The prompt message.</param>
        public PromptAttribute(string missingEntityType, string promptMessage)
        {
            // Leading '@' characters are removed, as in EntityAttribute, so "@city" gives "city".
            // A null type throws here.
            _missingEntityType = missingEntityType.TrimStart('@');
            // The message is stored unchanged. Context is the only member that can be set after
            // construction.
            _prompt = promptMessage;
        }

        /// <summary>
        /// Gets the type of the entity missing.
        /// </summary>
        /// <value>
        /// The type of the entity missing.
        /// </value>
        public string EntityType => _missingEntityType;

        /// <summary>
        /// Gets the prompt message to send to the user.
        /// </summary>
        /// <value>
        /// The prompt message.
        /// </value>
        public string Message => _prompt;

        /// <summary>
        /// Gets or sets the context for this prompt to be active.
        /// </summary>
        /// <value>
        /// The context.
        /// </value>
        public string Context
        {
            get => _context; 
            set => _context = value;
        }
    }
}
