/*
 * Reads an IVariable's value as a reference type T or as a sequence of T.
 */
using System.Collections.Generic;
using Melrono.VA.Interfaces;

namespace Melrono.Bot.Siml.Interfaces
{
    public interface IVariableFormatter
    {
        T GetValue<T>(IVariable variable) where T : class;
        IEnumerable<T> GetValueList<T>(IVariable variable) where T : class;
    }
}
