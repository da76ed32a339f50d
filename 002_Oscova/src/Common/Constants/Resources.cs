/*
 * Holds the interpreter's log texts as composite format strings with {0} and {1} placeholders,
 * plus two plain words for the kinds of node.
 */
namespace Melrono.Bot.Common.Constants
{
    /// <summary>
    /// Log messages of the interpreter.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Takes two arguments in order: the expected root name, then the name that was found.
        /// </summary>
        public const string UnexpectedRoot = "Expected the root element '{0}' but found '{1}'.";
        public const string NoParser = "No parser is registered for the element '{0}'; it is skipped.";
        public const string ParsingElement = "Parsing the element '{0}'.";
        public const string PreparingNode = "Preparing a {0} node.";
        public const string EvaluatingRecursiveAdapter = "Evaluating the children of the recursive adapter '{0}'.";
        public const string ProcessingElement = "Processing the element '{0}'.";
        public const string EvaluatingAdapter = "Evaluating the adapter '{0}'.";
        public const string TimedOut = "Processing stopped: the request has timed out.";
        /// <summary>
        /// Formatting PreparingNode with this text gives "Preparing a processing instruction node."
        /// </summary>
        public const string NodeInstruction = "processing instruction";
        public const string NodeElement = "element";
    }
}
