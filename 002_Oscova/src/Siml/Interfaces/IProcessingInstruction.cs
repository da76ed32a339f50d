/*
 * Handles processing instructions for its Target and turns each one into an XElement.
 */
using System.Xml.Linq;

namespace Melrono.Bot.Siml.Interfaces
{
    public interface IProcessingInstruction
    {
        string Target { get; }
        XElement Process(XProcessingInstruction instruction);
    }
}
