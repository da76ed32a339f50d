/*
 * Runs a script string; Type and TypeSynonyms name the script kinds handled.
 */
namespace Melrono.Bot.Common
{
    public interface IScriptEngine
    {
        string Type { get; }
        string[] TypeSynonyms { get; }
        object Execute(string script);
    }
}
