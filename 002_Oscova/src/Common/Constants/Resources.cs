namespace Melrono.Bot.Common.Constants
{
    /// <summary>
    /// Log messages of the interpreter.
    /// </summary>
    internal static class Resources
    {
        public const string Error_7 = "Expected the root element '{0}' but found '{1}'.";
        public const string Warn_1 = "No parser is registered for the element '{0}'; it is skipped.";
        public const string Trace_1 = "Parsing the element '{0}'.";
        public const string Trace_15 = "Preparing a {0} node.";
        public const string Trace_34 = "Evaluating the children of the recursive adapter '{0}'.";
        public const string Trace_47 = "Processing the element '{0}'.";
        public const string Trace_66 = "Evaluating the adapter '{0}'.";
        public const string Trace_Timeout = "Processing stopped: the request has timed out.";
        public const string NodeInstruction = "processing instruction";
        public const string NodeElement = "element";
    }
}
