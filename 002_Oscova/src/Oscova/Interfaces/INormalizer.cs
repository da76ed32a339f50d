/*
 * Normalizes a text string and exposes Normalizing and Normalized events with their own argument
 * types.
 */
using System;
using Melrono.Bot.Oscova.Events;

namespace Melrono.Bot.Oscova.Interfaces
{
    public interface INormalizer
    {
        string Normalize(string text);

        event EventHandler<NormalizingEventArgs> Normalizing;
        event EventHandler<NormalizedEventArgs> Normalized;
    }
}
