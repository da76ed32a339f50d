/*
 * Gathers the SIML element and attribute names as string constants. ElementNames.Root takes its
 * value from SimlTags.Siml, and every other name is a lowercase literal.
 */
namespace Melrono.Bot.Common.Constants
{
    /// <summary>
    /// Names of the SIML elements read by the interpreter and the settings.
    /// </summary>
    public static class ElementNames
    {
        /// <summary>
        /// Being const, each value is compiled into the code that reads it, so a change here
        /// reaches other assemblies only after they are rebuilt.
        /// </summary>
        public const string Root = SimlTags.Siml;
        public const string Value = "response";
        public const string Variable = "variable";
    }

    /// <summary>
    /// Names of the SIML attributes that read, write and compare variables.
    /// </summary>
    public static class AttributeNames
    {
        /// <summary>
        /// The comparison names below are separate strings, so a reader that accepts both more and
        /// greater, or less and fewer, has to test each spelling on its own.
        /// </summary>
        public const string Name = "name";
        public const string Set = "set";
        public const string Get = "get";
        public const string Index = "index";
        public const string Value = "value";
        public const string Assign = "assign";
        public const string Unset = "unset";
        public const string Pick = "pick";
        public const string More = "more";
        public const string Greater = "greater";
        public const string GreaterOrEqual = "greaterorequal";
        public const string GreaterThanOrEqual = "greaterthanorequal";
        public const string Fewer = "fewer";
        public const string Less = "less";
        public const string LessOrEqual = "lessorequal";
        public const string LessThanOrEqual = "lessthanorequal";
        public const string NotEqual = "notequal";
        public const string Empty = "empty";
        public const string Contains = "contains";
        public const string Defined = "defined";
        public const string Know = "know";
    }
}
