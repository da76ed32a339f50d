/*
 * SIML adapter that evaluates to a string within a Context.
 */
using Melrono.Bot.Common.Interfaces;

namespace Melrono.Bot.Siml.Interfaces
{
    public interface IAdapter : ICoreSimlAdapter
    {
        string Evaluate(Context simlContext);
    }
}
