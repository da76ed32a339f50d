/*
 * Checks that script blocks and inline script elements run on the bot's script engine and share
 * what they define. A shared script declares a function and a global bound to the user's ID.
 * SimlBot templates reach it through js elements and named adapters, and OscovaBot responses
 * through script elements. Two further tests cover the AllowJavaScript switch and the eval type
 * attribute choosing an engine.
 */
using System.Xml.Linq;
using Melrono.Bot.Oscova;
using Melrono.Bot.Siml;
using Melrono.Tests.Oscova;
using Xunit;

namespace Melrono.Tests.Siml.Packages
{
    public class ScriptTests
    {
        /// <summary>
        /// Defines twice() and the global owner, set from user.ID when the script runs. Both bots
        /// later expect owner to equal MainUser.ID.
        /// </summary>
        private const string Script = "<script>function twice(n) { return n * 2; } var owner = user.ID;</script>";

        [Fact]
        public void SimlTemplatesCallScriptFunctions()
        {
            var bot = new SimlBot();
            // The adapter "who" is called by name through the js element with name="who". It
            // returns owner, a space and bot.MainUser.ID, so the expected answer is the main
            // user's ID twice.
            bot.AddSiml("<Siml>" + Script + "<adapter name=\"who\">return owner + ' ' + bot.MainUser.ID;</adapter><concept name=\"c\">" +
                        "<model><pattern>double *</pattern><response><js>twice(<match />)</js></response></model>" +
                        "<model><pattern>who</pattern><response><js name=\"who\" /></response></model></concept></Siml>");
            // "double 21" captures "21", so the js body becomes twice(21), giving 42.
            Assert.Equal("42", bot.Chat("double 21").BotMessage);
            Assert.Equal(bot.MainUser.ID + " " + bot.MainUser.ID, bot.Chat("who").BotMessage);
        }

        [Fact]
        public void OscovaResponsesCallScriptFunctions()
        {
            var bot = new OscovaBot();
            bot.Import(XDocument.Parse("<Siml>" + Script + "<dialog name=\"d\"><intent name=\"i\"><expression>double the answer</expression>" +
                                       "<response><script>twice(21) + ' for ' + owner + ' of ' + bot.MainUser.ID</script></response></intent></dialog></Siml>"));
            bot.Trainer.StartTraining();
            Assert.Equal($"42 for {bot.MainUser.ID} of {bot.MainUser.ID}", OscovaDialogTests.Say(bot, "double the answer"));
        }

        [Fact]
        public void SwitchedOffJavaScriptDoesNotRun()
        {
            var bot = new SimlBot(new Melrono.Bot.Siml.BotConfiguration { AllowJavaScript = false });
            bot.AddSiml("<Siml><script>var loaded = 1;</script><concept name=\"c\"><model><pattern>run</pattern><response><js>1 + 1</js>|" +
                        "<eval>2 + 2</eval>|<if js=\"true\">yes<else>no</else></if></response></model>" +
                        "<model><pattern>loaded</pattern><response><eval>typeof loaded</eval></response></model></concept></Siml>");
            // With scripting off, js and eval render nothing and if js="true" takes its else
            // branch. That leaves only the separators and "no", giving "||no".
            Assert.Equal("||no", bot.Chat("run").BotMessage);
            bot.Configuration.AllowJavaScript = true;
            // The same input after switching on gives 2|4|yes. Yet "loaded" is still undefined,
            // because the script element added while scripting was off was not run then and is not
            // run later.
            Assert.Equal("2|4|yes", bot.Chat("run").BotMessage);
            Assert.Equal("undefined", bot.Chat("loaded").BotMessage);
        }

        [Theory]
        [InlineData("", "3")]
        [InlineData(" type=\"js\"", "3")]
        [InlineData(" type=\"python\"", "")]
        public void ScriptsRunOnTheEngineOfTheirType(string type, string answer)
        {
            var bot = new SimlBot();
            bot.AddSiml($"<Siml><concept name=\"c\"><model><pattern>sum</pattern><response><eval{type}>1 + 2</eval></response></model></concept></Siml>");
            Assert.Equal(answer, bot.Chat("sum").BotMessage);
        }
    }
}
