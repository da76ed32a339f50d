namespace Melrono.Bot.Siml.Helper
{
    /// <summary>
    /// Attribute names read by <see cref="HelperUtility"/>.
    /// </summary>
    internal static class Attribute
    {
        /// <summary>
        /// Matched against attribute names in the markup, where XML names are case-sensitive.
        /// </summary>
        public const string Name = "name";
        public const string Expression = "expression";
        public const string Options = "options";
    }
}
