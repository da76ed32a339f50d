/*
 * Wraps a Jint JavaScript engine for a bot. The constructor builds the engine with CLR access and
 * the bot's culture, and exposes the bot and its main user to scripts as the globals bot and user;
 * Execute runs a script and returns its completion value.
 */
namespace Melrono.Bot.Common
{
    public class JsScriptEngine : IScriptEngine
    {
        private readonly Melrono.Bot.Siml.SimlBot _simlBot;

        public JsScriptEngine(Interfaces.IBot bot)
        {
            {
                // Only SIML bots are kept in _simlBot, so the AllowJavaScript switch in Execute
                // applies to them alone. If the bot is neither type, JavaScriptEngine stays null
                // and Execute returns null.
                var simlBot = _simlBot = bot as Melrono.Bot.Siml.SimlBot;
                if (simlBot != null)
                    JavaScriptEngine =
                        new Jint.Engine(
                                s => s.AllowClr().Culture(simlBot.Culture))
                            .SetValue("bot", simlBot)
                            .SetValue("user", simlBot.MainUser);
                var oscovaBot = bot as Melrono.Bot.Oscova.OscovaBot;
                if (oscovaBot != null)
                    JavaScriptEngine =
                        new Jint.Engine(
                                s =>
                                    s.AllowClr()
                                        .Culture(oscovaBot.Language.Culture))
                            .SetValue("bot", oscovaBot)
                            .SetValue("user", oscovaBot.MainUser);
            }
            TypeSynonyms = new[] {"js"};
        }

        public string Type => Tag.Const.ScriptTypes.JavaScript;

        public string[] TypeSynonyms { get; }

        public Jint.Engine JavaScriptEngine { get; set; }

        public object Execute(string script)
        {
            if (_simlBot != null && !_simlBot.Configuration.AllowJavaScript) return null;
            return JavaScriptEngine?.Execute(script).GetCompletionValue();
        }
    }
}
