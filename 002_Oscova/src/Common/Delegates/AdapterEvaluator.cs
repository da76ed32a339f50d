/*
 * Evaluates an adapter against a context to a string; both type parameters are contravariant.
 */
using System.Diagnostics.CodeAnalysis;
using Melrono.Bot.Common.Interfaces;

namespace Melrono.Bot.Common.Delegates
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public delegate string AdapterEvaluator<in TSimlAdapter, in TSimlContext>(TSimlAdapter adapter, TSimlContext simlContext)
        where TSimlAdapter : ICoreSimlAdapter
        where TSimlContext : ICoreSimlContext<TSimlContext>;
}
