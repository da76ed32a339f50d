/*
 * Looks up the adapter that handles a given XML tag name.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Linq;
using Melrono.Bot.Common.Interfaces;

namespace Melrono.Bot.Common.Delegates
{
    public delegate ICoreSimlAdapter AdapterProvider(XName name);
}
