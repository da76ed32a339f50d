using Melrono.Bot.Oscova.Attributes;

namespace Melrono.Bot.Oscova
{
    /// <summary>
    /// Its fallback method has an empty body, so reaching it leaves context and result untouched.
    /// </summary>
    internal sealed class DefaultDialog : Dialog
    {
        /// <summary>
        /// Occurs when no intent can be extracted from query. This method is also known as the fallback.
        /// </summary>
        /// <param name="context">An instance of context.</param>
        /// <param name="result">An instance of result.</param>
        [Expression]
        public void Default(Context context, Result result)
        {
        }
    }
}
