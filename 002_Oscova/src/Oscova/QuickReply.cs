namespace Melrono.Bot.Oscova
{
    using Melrono.Bot.Oscova.Delegates;

    /// <summary>
    /// Represents a quick reply to application intents.
    /// </summary>
    public class QuickReply
    {
        private readonly string _templateExpression;
        /// <summary>
        /// Stays null when only a template expression is given, so Responder can return null and
        /// callers must check it before invoking.
        /// </summary>
        private readonly Responder _responder;

        /// <summary>
        /// Initializes an instance of quick-reply.
        /// </summary>
        /// <param name="templateExpression">A simple template expression to which the quick reply should be matched.</param>
        public QuickReply(string templateExpression)
        {
            _templateExpression = templateExpression;
        }

        /// <summary>
        /// Initializes an instance of quick-reply.
        /// </summary>
        /// <param name="templateExpression">A simple template expression to which the quick reply should be matched.</param>
        /// <param name="response">The automated response upon match.</param>
        public QuickReply(string templateExpression, string response) : this(templateExpression)
        {
            // The response text is captured by the lambda at construction, so every match sends
            // that same text.
            _responder = (context, result) => result.SendResponse(response);
        }

        /// <summary>
        /// Initializes an instance of quick-reply.
        /// </summary>
        /// <param name="templateExpression">A simple template expression to which the quick reply should be matched.</param>
        /// <param name="responder">A method to invoke upon match.</param>
        public QuickReply(string templateExpression, Responder responder) : this(templateExpression)
        {
            _responder = responder;
        }

        /// <summary>
        /// Gets the quick reply template expression.
        /// </summary>
        public string TemplateExpression => _templateExpression;

        /// <summary>
        /// Gets the automated responder callback.
        /// </summary>
        public Responder Responder => _responder;
    }
}
