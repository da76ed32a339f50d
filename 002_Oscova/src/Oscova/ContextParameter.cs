namespace Melrono.Bot.Oscova
{
    /// <summary>
    /// An parameter that is stored in context item.
    /// </summary>
    public class ContextParameter
    {
        private readonly string _name;
        private readonly string _value;

        /// <summary>
        /// Only this assembly can create parameters; name and value are kept exactly as passed,
        /// with no null check.
        /// </summary>
        internal ContextParameter(string name, string value)
        {
            _name = name;
            _value = value;
        }

        /// <summary>
        /// Name of parameter in string format.
        /// </summary>
        public string Name => _name;

        /// <summary>
        /// Value of parameter in string format.
        /// </summary>
        public string Value => _value;
    }
}
