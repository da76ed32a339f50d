/*
 * A mutable struct of public fields: a key, a token type, a value, and an XML element.
 */
using System;
using System.Xml.Linq;

namespace Melrono.Bot.Siml.Graph
{
    public struct Token
    {
        public string Key;
        public TokenType Type;
        public string Value;
        public XElement Element;
    }
}
