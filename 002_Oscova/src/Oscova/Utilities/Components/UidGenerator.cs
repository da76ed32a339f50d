namespace Melrono.Bot.Oscova.Utilities.Components
{
    /// <summary>
    /// Makes placeholder ids that stand in for words of a text without matching any word.
    /// </summary>
    internal class UidGenerator
    {
        private int _next;

        /// <summary>
        /// Gets an id of the given length, made of one private-use character that differs from call to call.
        /// </summary>
        public string GetUid(int length)
        {
            // Codes run from U+E000 to U+F8FF, the private-use block, and repeat every 0x1900
            // (6400) calls.
            return new string((char)(0xE000 + _next++ % 0x1900), length);
        }
    }
}
