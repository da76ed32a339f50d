using Melrono.Bot.Siml.Interfaces;

namespace Melrono.Bot.Siml
{
    /// <summary>
    /// A debugging tool to check the flow stack of the conversation
    /// </summary>
    public class StackFrame
    {
        private string _concept;
        private string _trigger;
        private string _siml;
        private string _previous;
        private string _label;
        private string _output;

        /// <summary>
        /// Every value is read once here, so the frame keeps the response as it was when the frame
        /// was made.
        /// </summary>
        internal StackFrame(BotResponse response)
        {
            Concept = response.Concept;
            // The that-pattern is shown whenever a previous sequence exists, otherwise the user
            // pattern. A PreviousSequence of HELLO gives <that-pattern>HELLO</that-pattern>. The
            // values are inserted without XML escaping.
            Trigger = !string.IsNullOrEmpty(response.PreviousSequence) ? string.Format("<that-pattern>{0}</that-pattern>", response.PreviousSequence) : string.Format("<user-pattern>{0}</user-pattern>", response.PatternSequence);
            Previous = response.PreviousSequence;
            Label = response.Label;
            // Gives the element's XML text; a response without an element throws here.
            Siml = response.Element.ToString();
            Output = response.OutputMessage;
        }

        ///<summary>
        /// Current Concept
        /// </summary>
        public string Concept
        {
            get { return _concept; }
            private set { _concept = value; }
        }

        /// <summary>
        /// The trigger representation of the current Category
        /// </summary>
        public string Trigger
        {
            get { return _trigger; }
            private set { _trigger = value; }
        }

        /// <summary>
        /// The SIML code of the current Category
        /// </summary>
        public string Siml
        {
            get { return _siml; }
            private set { _siml = value; }
        }
        /// <summary>
        /// The previous Concept visited
        /// </summary>
        public string Previous
        {
            get { return _previous; }
            private set { _previous = value; }
        }

        public string Label
        {
            get { return _label; }
            private set { _label = value; }
        }

        public string Output
        {
            get { return _output; }
            private set { _output = value; }
        }
    }
}
