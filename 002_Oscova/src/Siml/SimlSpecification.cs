/*
 * Holds static SIML values that are set once in the static constructor: a Namespace instance, the
 * version string and an empty document whose root is "roots".
 */
using System.Xml.Linq;

namespace Melrono.Bot.Siml
{
    public static class SimlSpecification
    {
        public static Namespace Namespace { get; private set; }

        public static string Version { get; private set; }

        public static XDocument EmptyDocument { get; private set; }

        static SimlSpecification()
        {
            Namespace = new Namespace();
            Version = "siml";
            EmptyDocument = new XDocument(new XElement("roots"));
        }
    }
}
