/*
 * Add returns an int key for a stored object and GetValue<T> reads it back typed; items can also
 * be removed, cleared, and counted.
 */
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;

namespace Melrono.Bot.Siml.Interfaces
{
    public interface ICacheManager
    {
        int Add(object value);
        bool Remove(int key);
        T GetValue<T>(int key);
        void Clear();

        int Size { get;  }
        bool IsEmpty { get; }
    }
}
