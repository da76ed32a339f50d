/*
 * Oscova adapter that evaluates an adapter node to a string.
 */
using Melrono.Bot.Common.Interfaces;

namespace Melrono.Bot.Oscova.Interfaces
{
    public interface ISimlAdapter : ICoreSimlAdapter
    {
        string Evaluate(AdapterNode adapterNode);
    }
}
