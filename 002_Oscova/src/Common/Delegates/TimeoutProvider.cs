/*
 * Decides from a context whether processing counts as timed out.
 */
using Melrono.Bot.Common.Interfaces;

namespace Melrono.Bot.Common.Delegates
{
    public delegate bool TimeoutProvider<in TSimlContext>(TSimlContext simlContext) where TSimlContext : ICoreSimlContext<TSimlContext>;
}
