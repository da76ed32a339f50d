/*
 * Exposes the Siml, X, O and Think XML namespaces defined in Keyword as instance properties. Its
 * internal constructor limits creation to this assembly.
 */
using System.Xml.Linq;
namespace Melrono.Bot.Siml
{
    public sealed class Namespace
    {
        internal Namespace() { }
        public XNamespace Siml
        {
            get { return Keyword.SIML_NAMESPACE; }
        }
        public XNamespace X
        {
            get { return Keyword.X_NAMESPACE; }
        }
        public XNamespace O
        {
            get { return Keyword.O_NAMESPACE; }
        }
        public XNamespace Think
        {
            get { return Keyword.THINK_NAMESPACE; }
        }
    }
}
