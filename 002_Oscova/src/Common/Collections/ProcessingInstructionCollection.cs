using System.Collections.Generic;
using Melrono.Bot.Siml.Interfaces;

namespace Melrono.Bot.Common.Collections
{
    /// <summary>
    /// Handlers of SIML processing instructions, by target.
    /// </summary>
    internal class ProcessingInstructionCollection : Dictionary<string, IProcessingInstruction>
    {
    }
}
