namespace Melrono.Bot.Siml.Search
{
    /// <summary>
    ///     Search mode of the search engine
    /// </summary>
    public enum SearchMode
    {
        /// <summary>
        ///     Match all words in the txt
        /// </summary>
        Hard,

        /// <summary>
        ///     Does not necessarily match all words in the txt
        /// </summary>
        Soft
    }
}
