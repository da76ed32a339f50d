using System.Xml.Linq;
using Melrono.Bot.Siml.Interfaces;

namespace Melrono.Bot.Siml
{
    /// <summary>
    /// respond-oob: the form the SIML analyzer's GotoAnalyzer gives goto; redirects as goto does.
    /// </summary>
    public class RespondOobAdapter : IAdapter
    {
        /// <summary>
        /// Delegates everything to its own GotoAdapter, so the recursion flag and the output are
        /// those of goto.
        /// </summary>
        private readonly GotoAdapter _gotoAdapter = new GotoAdapter();

        public bool IsRecursive => _gotoAdapter.IsRecursive;

        public XName TagName => "respond-oob";

        public string Evaluate(Context simlContext)
        {
            return _gotoAdapter.Evaluate(simlContext);
        }
    }
}
