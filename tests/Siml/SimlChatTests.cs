/*
 * Exercises SimlBot chat end to end, mostly with tiny documents built by the Bot and Model
 * helpers, plus one scripted conversation loaded from a data file. The cases cover wildcard order,
 * sets, lists, regexes and WordNet, previous-answer matching, graph deletion, if/select branches,
 * per-user settings and graphs, and parent-bot fallback. They also cover paired maps, events,
 * learning, emotions, repeat and timeout results, mapping statistics, the cache manager and
 * private concepts. Most tests build a fresh bot, so state carries over only between chats within
 * one test.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Melrono.Bot.Siml;
using Melrono.Bot.Siml.Helper;
using Melrono.Example;
using Xunit;

namespace Melrono.Tests.Siml
{
    public class SimlChatTests
    {
        /// <summary>
        /// Wraps the models in one concept named "test" and puts head before it. Head can carry
        /// sets, maps, regexes, bot variables or extra concepts. A models string may itself close
        /// "test" and open another concept, which the trailing "&lt;/concept&gt;" then closes, as
        /// PrivateConceptAnswersOnlyInsideItsTopic does.
        /// </summary>
        private static SimlBot Bot(string models, string head = "")
        {
            var bot = new SimlBot();
            bot.AddSiml($"<Siml>{head}<concept name=\"test\">{models}</concept></Siml>");
            return bot;
        }

        /// <summary>
        /// The optional previous element sits between pattern and response. For example,
        /// Model("yes", "x", "&lt;previous&gt;do you like *&lt;/previous&gt;") yields one model
        /// constrained by the bot's last answer.
        /// </summary>
        private static string Model(string pattern, string response, string previous = "")
        {
            return $"<model><pattern>{pattern}</pattern>{previous}<response>{response}</response></model>";
        }

        [Fact]
        public void ConversationAnswersThroughSimlBotChat()
        {
            // Even entries are user inputs and the entry after each lists the accepted replies,
            // separated by '|'. The order matters: later lines rely on earlier ones, such as the
            // name Robo or the last colour.
            var conversation = new[]
            {
                "hello", "Hello!|Hi there!",
                "hey", "Hello!|Hi there!",
                "my name is Ada", "Nice to meet you, Ada.",
                "what is your name", "I am Melro.",
                "call yourself Robo", "From now on I am Robo.",
                "i like light blue", "light blue is a fine color.",
                "which color", "A cool one.",
                "i like red", "red is a fine color.",
                "which color", "A hot one.",
                "i am 42 years old", "Noted: 42.",
                "am i old", "You are wise.",
                "do you like coffee", "I do. Do you like coffee?",
                "yes", "Then we agree.",
                "yes", "Yes to what?",
                "repeat after me I love my cat", "you love your cat",
                "what year is it", $"It is {DateTime.Now.Year}.",
                "say it please", "Polite: say it.",
                "blah blah", "I do not understand.",
                "my name is Eve. what is your name", "Nice to meet you, Eve. You asked \"what is your name\" before: I am Robo.",
            };
            var answer = Program.CreateSimlBot(File.ReadAllText("Data/Siml/chat.siml"));
            for (var i = 0; i < conversation.Length; i += 2)
            {
                // The reply must equal one of the '|'-separated alternatives, so "hello" passes
                // with either "Hello!" or "Hi there!".
                Assert.Contains(answer(conversation[i]), conversation[i + 1].Split('|'));
            }
        }

        [Theory]
        [InlineData("good night", "P")]
        [InlineData("good morning", "U:morning")]
        [InlineData("fine day", "exact")]
        [InlineData("fine weather today", "S:weather today")]
        [InlineData("nice", "H:")]
        [InlineData("nice one", "H:one")]
        [InlineData("okay", "D:")]
        [InlineData("okay then", "then")]
        [InlineData("so very much cake", "cake")]
        public void WildcardsAreTriedInTheirOrder(string input, string expected)
        {
            // Each row pins which model wins. "good morning" goes to "good _" ahead of the exact
            // model, capturing "morning". "fine day" goes to its exact model ahead of "fine *".
            // "nice" matches "nice #" with an empty capture, and "nice one" also goes to the #
            // model. "okay" matches "okay $", while "okay then" takes the exact model. "so very
            // much cake" matches "so % cake", and its capture adds nothing after "cake".
            var bot = Bot(Model("^good night", "P") + Model("good _", "U:<match />") + Model("good morning", "exact")
                + Model("fine *", "S:<match />") + Model("fine day", "exact") + Model("nice #", "H:<match />")
                + Model("nice one", "exact") + Model("okay $", "D:<match />") + Model("okay then", "then")
                + Model("so % cake", "cake<match />"));
            Assert.Equal(expected, bot.Chat(input).BotMessage);
        }

        [Theory]
        [InlineData("i like red", "set:red")]
        [InlineData("i like light blue", "set:light blue")]
        [InlineData("i like purple", "")]
        [InlineData("i have a dog", "list:dog")]
        [InlineData("i feel glad", "wordnet:glad")]
        [InlineData("i feel tired", "")]
        [InlineData("i am 42 years old", "regex:42")]
        [InlineData("i am forty years old", "")]
        [InlineData("i own a box", "")]
        [InlineData("i eat apple", "single:apple")]
        public void SetsAndRegexesMatchOnlyTheirWords(string input, string expected)
        {
            // Each set-like pattern accepts only its own words. The multi-word item "light blue"
            // matches, while "purple", "tired", "forty" and "box" do not, and an unmatched input
            // gives an empty message. The WordNet set is loaded from Data/wordnet before chatting,
            // so "glad" is accepted for [wordnet:happy]. The set "fruit" holds bare text "apple"
            // with no item element and still matches.
            var bot = Bot(Model("i like [color]", "set:<match />") + Model("i have a [melrono:pets]", "list:<match />")
                + Model("i feel [wordnet:happy]", "wordnet:<match />") + Model("i am @number years old", "regex:<match />")
                + Model("i own a [package]", "package") + Model("i eat [fruit]", "single:<match />"),
                "<set name=\"color\"><item>red</item><item>light blue</item></set><regex name=\"number\">\\d+</regex><set name=\"fruit\">apple</set>"
                + "<list name=\"pets\"><item>cat</item><item>dog</item></list>");
            ((Bot.Siml.Collections.WordNetSet)bot.Sets["wordnet"]).WordNet.Load("Data/wordnet");
            Assert.Equal(expected, bot.Chat(input).BotMessage);
        }

        [Theory]
        [InlineData("i like red apple", "fruit:red apple")]
        [InlineData("i am 42 years", "age:42 years")]
        public void LaterSetAndRegexPathsSeeTheWholeInput(string input, string expected)
        {
            // "i like red apple" first fits [color] with "red", then fails on "shoes". The [fruit]
            // model must still be tried against the whole "red apple". Likewise @number takes "42"
            // but fails on "now", and @age must then match "42 years".
            var bot = Bot(Model("i like [color] shoes", "color") + Model("i like [fruit]", "fruit:<match />")
                + Model("i am @number now", "number") + Model("i am @age", "age:<match />"),
                "<set name=\"color\"><item>red</item></set><set name=\"fruit\"><item>red apple</item></set>"
                + "<regex name=\"number\">\\d+</regex><regex name=\"age\">\\d+ years</regex>");
            Assert.Equal(expected, bot.Chat(input).BotMessage);
        }

        [Fact]
        public void PreviousAnswerConstrainsAndIsCaptured()
        {
            var bot = Bot(Model("ask", "Do you like tea?") + Model("ask more", "Do you like green tea?")
                + Model("yes", "You like <previousmatch />.", "<previous>do you like *</previous>")
                + Model("yes", "Yes what?"), "<splitter><text>?</text></splitter>");
            // With no earlier bot answer, only the unconstrained "yes" model applies.
            Assert.Equal("Yes what?", bot.Chat("yes").BotMessage);
            bot.Chat("ask");
            Assert.Equal("You like tea.", bot.Chat("yes").BotMessage);
            bot.Chat("ask more");
            Assert.Equal("You like green tea.", bot.Chat("yes").BotMessage);
            // The previous reply was "You like green tea.", which no longer fits "do you like *",
            // so the plain model answers again.
            Assert.Equal("Yes what?", bot.Chat("yes").BotMessage);
            Assert.Equal("yes", bot.MainUser.LastChatRequest.UserMessage);
            Assert.Equal("test", bot.MainUser.Settings.GetValue("lastconcept"));
        }

        [Fact]
        public void DeletingAPatternKeepsTheOneEndingOnItsPath()
        {
            var bot = Bot(Model("yes", "Yes what?") + Model("yes", "You like it.", "<previous>do you like *</previous>"));
            var node = bot.GraphMaster;
            while (node.HasChildren) node = node.Children.Values.First();
            node.Delete();
            Assert.Equal("Yes what?", bot.Chat("yes").BotMessage);
        }

        [Theory]
        [InlineData("20", "red", "young, hot")]
        [InlineData("40", "blue", "wise, cool")]
        [InlineData("65", "green", "old, grass")]
        [InlineData("x", "", "unknown, none")]
        public void IfAndSelectTakeTheirBranch(string age, string color, string expected)
        {
            // "set * *" stores the first star as age and the second (index 2) as color. For "40
            // blue": 40 is not above 60 but is above 30, giving "wise", and "blue" hits the
            // contains case, giving "cool".
            var bot = Bot(Model("set * *", "<think><user assign=\"age\"><match /></user><user assign=\"color\"><match index=\"2\" /></user></think>")
                + Model("check", "<if user=\"age\" more=\"60\">old<elseif user=\"age\" more=\"30\">wise</elseif>"
                    + "<elseif user=\"age\" less=\"30\">young</elseif><else>unknown</else></if>, <select user=\"color\">"
                    + "<case value=\"red\">hot</case><case value=\"green\">grass</case><case contains=\"blue\">cool</case>"
                    + "<default>none</default></select>"));
            // Trim drops the trailing space when color is empty, so the last row sends "set x" and
            // expects "unknown, none".
            bot.Chat($"set {age} {color}".Trim());
            Assert.Equal(expected, bot.Chat("check").BotMessage);
        }

        [Fact]
        public void UsersKeepTheirOwnSettingsAndGraphs()
        {
            var bot = Bot(Model("i am *", "<user set=\"name\"><match /></user>") + Model("who am i", "<user get=\"name\" />"),
                "<concept name=\"vip\" user=\"bob\">" + Model("secret", "for bob") + "</concept>");
            var ann = bot.CreateUser("ann");
            // Bob is read from Users without CreateUser, so loading the concept with user="bob"
            // must already have made that user.
            var bob = bot.Users["bob"];
            bot.AddSiml(System.Xml.Linq.XDocument.Parse("<Siml><concept name=\"own\">" + Model("secret", "for ann") + "</concept></Siml>"), ann);
            bot.Chat("i am Ann", ann);
            bot.Chat("i am Bob", bob);
            Assert.Equal("Ann", bot.Chat("who am i", ann).BotMessage);
            Assert.Equal("Bob", bot.Chat("who am i", bob).BotMessage);
            // The main user never set a name and has neither private concept, so it gets empty
            // answers here and at "secret".
            Assert.Equal("", bot.Chat("who am i").BotMessage);
            Assert.Equal("for ann", bot.Chat("secret", ann).BotMessage);
            Assert.Equal("for bob", bot.Chat("secret", bob).BotMessage);
            Assert.Equal("", bot.Chat("secret").BotMessage);
        }

        [Fact]
        public void ChildBotFallsBackOnItsParent()
        {
            var parent = Bot(Model("hello", "parent hello") + Model("bye", "parent bye") + Model("map *", "<map name=\"m\"><match /></map>"),
                "<map name=\"m\"><item name=\"a\" value=\"b\" /></map><set name=\"s\"><item>x</item><item>y z</item></set>"
                + "<filter name=\"f\"><word value=\"hello\">howdy</word></filter><list name=\"pets\"><item>dog</item></list>");
            // The child gets only its own models; maps, sets, the filter and the list live in the
            // parent. "howdy" is filtered to "hello" through the parent's filter and still hits
            // the child's own hello model. "bye" falls back to the parent's model.
            var child = new SimlBot(new BotConfiguration { ParentBot = parent });
            child.AddSiml("<Siml><concept name=\"c\">" + Model("hello", "child hello") + Model("map *", "<map name=\"m\"><match /></map>")
                + Model("pick [s]", "<match />") + Model("i have a [melrono:pets]", "<match />") + "</concept></Siml>");
            Assert.Equal("child hello", child.Chat("hello").BotMessage);
            Assert.Equal("child hello", child.Chat("howdy").BotMessage);
            Assert.Equal("parent bye", child.Chat("bye").BotMessage);
            // The map turns "a" into "b", while "c" has no entry and stays as it is, giving "b c".
            Assert.Equal("b c", child.Chat("map a c").BotMessage);
            Assert.Equal("y z", child.Chat("pick y z").BotMessage);
            Assert.Equal("dog", child.Chat("i have a dog").BotMessage);
            Assert.Contains("pick [s]", child.Chat("pick the x").GetSuggestions().Select(s => s.Example.Pattern));
            // A third bot built from the parent's saved map elements must map "a c" the same way.
            var copy = Bot(Model("map *", "<map name=\"m\"><match /></map>"), string.Concat(parent.Maps.GetDocument().Root.Elements()));
            Assert.Equal("b c", copy.Chat("map a c").BotMessage);
        }

        [Fact]
        public void PairedMapDefinedAgainExtendsItsPair()
        {
            // The map "m" is declared twice with the same pair "m2". Both declarations must feed
            // the reverse map, so "b" goes back to "a" and "d" to "c".
            var bot = Bot(Model("back *", "<map name=\"m2\"><match /></map>"),
                "<map name=\"m\" pair=\"m2\"><item name=\"a\" value=\"b\" /></map><map name=\"m\" pair=\"m2\"><item name=\"c\" value=\"d\" /></map>");
            Assert.Equal("a c", bot.Chat("back b d").BotMessage);
        }

        [Fact]
        public void PickOfAVariableWithNoValuesLeftIsEmpty()
        {
            var bot = Bot(Model("add *", "<user set=\"pets\"><match /></user>") + Model("drop *", "<user unset=\"pets\"><match /></user>")
                + Model("list", "pets:<user pick=\"pets\" />"));
            var errors = 0;
            // Counts Error-level entries from the interpreter's logger while the tests chat.
            bot.Interpreter.Logger.LogReceived += (s, e) => errors += e.Log.Level == Melrono.Log.LogLevel.Error ? 1 : 0;
            bot.Chat("add cat");
            bot.Chat("drop cat");
            // After "cat" is added and then unset, pets holds no values. Picking from it must give
            // an empty string and log no error.
            Assert.Equal("pets:", bot.Chat("list").BotMessage);
            Assert.Equal(0, errors);
        }

        [Fact]
        public void ReplaceWithValueKeepsEscapedTextAndIndentedChildren()
        {
            var main = XElement.Parse("<p><r>1 &amp; 2</r></p>");
            // Replaces r with its value, keeping "&" escaped as "&amp;" in the output.
            Assert.Equal("<p>1 &amp; 2</p>", HelperUtility.ReplaceWithValue(main, main.Element("r")).ToString());
            main = XElement.Parse("<p><q><r><i>d</i></r></q></p>");
            // The nested i element's text "d" takes r's place inside q. DisableFormatting lets the
            // comparison ignore indentation.
            Assert.Equal("<p><q>d</q></p>", HelperUtility.ReplaceWithValue(main, main.Element("q").Element("r")).ToString(SaveOptions.DisableFormatting));
        }

        [Fact]
        public void EventsLearningAndSuggestionsReachTheirHandlers()
        {
            var bot = Bot(Model("greet me", "<event>welcome</event>") + Model("cheer up", "<emotion>happy</emotion>Yay")
                + Model("teach *", "<learn><model><pattern><Concepts><match /></Concepts></pattern><response>learned</response></model></learn>")
                + Model("keep *", "<remember><model><pattern><Concepts><match /></Concepts></pattern><response>kept</response></model></remember>"),
                "<event name=\"welcome\">Welcome!</event>");
            var other = bot.CreateUser("other");
            string received = null, emotion = null;
            System.Xml.Linq.XDocument learned = null, memorized = null;
            // These handlers capture what each event carries. Learning and Memorizing merge their
            // models into an empty document, so the test can inspect the concept element they add.
            bot.MainUser.ResponseReceived += (s, e) => received = e.Result.BotMessage;
            bot.EmotionChanged += (s, e) => emotion = bot.Settings.GetValue("emotion");
            bot.Learning += (s, e) => learned = e.MergeWith(new System.Xml.Linq.XDocument());
            bot.Memorizing += (s, e) => memorized = e.MergeWith(new System.Xml.Linq.XDocument());
            var suggested = 0;
            bot.Suggesting += (s, e) => suggested = e.Suggestion.Count;

            // Raising "welcome" sends "Welcome!" to the main user through ResponseReceived without
            // any chat input.
            bot.Raise("welcome");
            Assert.Equal("Welcome!", received);
            Assert.Equal("Welcome!", bot.Chat("greet me").BotMessage);
            Assert.Equal("Yay", bot.Chat("cheer up").BotMessage);
            Assert.Equal("happy", emotion);
            bot.Chat("teach sky color");
            bot.Chat("keep lucky number");
            // learn puts the model in the "test" concept, and "other" can then use it. remember
            // tags its concept with the main user's ID, so "other" gets an empty answer.
            Assert.Equal("test", learned.Root.Element("concept").Attribute("name").Value);
            Assert.Equal(bot.MainUser.ID, memorized.Root.Element("concept").Attribute("user").Value);
            Assert.Equal("learned", bot.Chat("sky color", other).BotMessage);
            Assert.Equal("kept", bot.Chat("lucky number").BotMessage);
            Assert.Equal("", bot.Chat("lucky number", other).BotMessage);
            // "cheer" matches nothing, and the first suggestion offered is the pattern "cheer up".
            Assert.Equal("cheer up", bot.Chat("cheer").GetSuggestions()[0].Example.Pattern);
            Assert.True(suggested > 0);
        }

        [Fact]
        public void EmotionsResolveFromTheEmotionmlSection()
        {
            var bot = Bot(Model("cheer up", "<emotion>happy</emotion>Yay") + Model("frown", "<emotion>grumpy</emotion>Hm")
                + Model("i feel *", "<think><user assign=\"emotion\"><match /></user></think>Noted"),
                "<emotionml xmlns=\"http://www.w3.org/2009/10/emotionml\"><emotion id=\"happy\"><category name=\"joy\" /></emotion>"
                + "<emotion id=\"sad\"><category name=\"sadness\" /></emotion></emotionml>");
            var result = bot.Chat("cheer up");
            Assert.Equal("happy", bot.Emotion.Id);
            Assert.Same(bot.Emotion, result.BotEmotion);
            // "i feel sad" assigns the user variable "emotion", which resolves to the defined
            // "sad" entry as the user's emotion.
            Assert.Equal("sad", bot.Chat("i feel sad").UserEmotion.Id);
            Assert.Null(bot.Chat("frown").BotEmotion);
            Assert.Null(bot.Emotion);
        }

        [Fact]
        public void RepeatNoticeAndTimeoutAreResultsOfTheirOwn()
        {
            var bot = Bot(Model("hello", "Hi"), "<bot><variable name=\"errormessage\" value=\"Pardon?\" /></bot>"
                + "<repeat><response>Again: <repeat /></response></repeat>");
            string received = null;
            bot.MainUser.ResponseReceived += (s, e) => received = e.Result.BotMessage;
            bot.Chat("hello");
            // A second identical "hello" goes through the repeat template, which wraps the earlier
            // answer. ResponseReceived sees the wrapped text too.
            Assert.Equal("Again: Hi", bot.Chat("hello").BotMessage);
            Assert.Equal("Again: Hi", received);
            // A one-tick timeout makes the next chat a Timedout result carrying the bot's
            // errormessage, "Pardon?".
            bot.Configuration.BotTimeout = TimeSpan.FromTicks(1);
            var timedOut = bot.Chat("hello");
            Assert.Equal(Melrono.Bot.Siml.Classes.Deprecated.ResultType.Timedout, timedOut.Type);
            Assert.Equal("Pardon?", timedOut.BotMessage);
        }

        [Fact]
        public void UnansweredResponseClonesWithItsMessage()
        {
            var bot = Bot(Model("hello", "Hi"), "<bot><variable name=\"errormessage\" value=\"Pardon?\" /></bot>");
            // "blah" matches nothing. The clone of its first response must stay empty yet still
            // carry the errormessage as its output.
            var clone = bot.Chat("blah").Responses[0].Clone();
            Assert.True(clone.IsEmpty);
            Assert.Equal("Pardon?", clone.OutputMessage);
        }

        [Fact]
        public void MappingTimeIsTheMeanOfEveryRequest()
        {
            var bot = Bot(Model("map *", "<map name=\"m\"><match /></map>"), "<map name=\"m\"><item name=\"a\" value=\"b\" /></map>");
            // Four requests are made, and requests whose mapping time reads zero are dropped. At
            // least three must remain, and the bot-wide MappingTime must equal their mean to six
            // decimal places.
            var times = Enumerable.Range(0, 4).Select(i => bot.Chat("map a").Stats.MappingTime).Where(t => t != 0).ToList();
            Assert.True(times.Count >= 3);
            Assert.Equal(times.Average(), bot.Stats.MappingTime, 6);
        }

        [Fact]
        public async System.Threading.Tasks.Task CacheManagerGivesEachValueItsOwnKey()
        {
            var cache = new CacheManager();
            var first = cache.Add("a");
            var second = cache.Add("b");
            cache.Remove(first);
            // "first" was removed, yet the key handed to "c" must differ from the live key
            // "second", whose value must still be "b".
            Assert.NotEqual(second, cache.Add("c"));
            Assert.Equal("b", cache.GetValue<string>(second));
            // The barrier makes both tasks start adding at the same moment, so the adds overlap
            // and exercise concurrent Add calls.
            var start = new System.Threading.Barrier(2);
            var adders = Enumerable.Range(0, 2).Select(t => System.Threading.Tasks.Task.Run(() =>
            {
                start.SignalAndWait();
                for (var i = 0; i < 200000; i++) cache.Add(i.ToString());
            })).ToArray();
            await System.Threading.Tasks.Task.WhenAll(adders);
            Assert.Equal(200004, cache.Size);
        }

        [Fact]
        public void CopiedSearchResultHasItsOwnMatches()
        {
            var copy = new Melrono.Bot.Siml.Search.SearchResult(Melrono.Bot.Siml.Search.SearchResult.Empty);
            // The copy made from SearchResult.Empty gets its own match list. Adding "tea" to the
            // copy must leave Empty's list empty.
            copy.InputMatchList.Add("tea");
            Assert.Empty(Melrono.Bot.Siml.Search.SearchResult.Empty.InputMatchList);
        }

        [Fact]
        public void BarePatternIsNeverSuggested()
        {
            var bot = Bot(Model("*", "Anything") + Model("cheer up", "Yay"));
            // "*" would answer anything, yet the single suggestion for "cheer" must be "cheer up".
            Assert.Equal("cheer up", Assert.Single(bot.Chat("cheer").GetSuggestions()).Example.Pattern);
        }

        [Fact]
        public void PrivateConceptAnswersOnlyInsideItsTopic()
        {
            // The models string closes "test" and opens the private concept "quiz" holding its own
            // "answer" and an "enter" event model. The helper's closing tag ends "quiz".
            var bot = Bot(Model("start quiz", "<think><user assign=\"topic\">quiz</user></think>Go") + Model("stop", "<reset />Stopped")
                + Model("answer", "public") + "</concept><concept name=\"quiz\" type=\"private\">" + Model("answer", "private")
                + "<model><event>enter</event><response>Entered</response></model>");
            // The trace runs as follows. "answer" first gets "public". "start quiz" sets topic to
            // quiz and says "Go", after which "answer" gets "private". "stop" resets with
            // "Stopped", and "answer" is "public" again.
            var answers = new[] { "answer", "start quiz", "answer", "stop", "answer" }.Select(m => bot.Chat(m).BotMessage);
            Assert.Equal("public Go private Stopped public", string.Join(" ", answers));
            // After raising "enter", an event defined only in "quiz", the topic must read "quiz"
            // and "answer" must reach the private model again.
            bot.Raise("enter");
            Assert.Equal("quiz", bot.MainUser.Settings.GetValue("topic"));
            Assert.Equal("private", bot.Chat("answer").BotMessage);
            // Recent[0] must hold the user's "answer" message.
            Assert.Equal("answer", bot.Interactions.Recent[0].UserMessage);
        }
    }
}
