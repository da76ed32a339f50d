/*
 * Builds one shared bot for the test class. It holds a code dialog with an action, the shop
 * document loaded from the Data folder and an inline rules document, all added before the single
 * training call. One test plays a shop conversation on the bot's main user, where the order of
 * messages matters because the first pizza request is answered differently before the greeting. A
 * theory sends each rules intent's expression as a newly created user and compares the rendered
 * response text.
 */
using System.Xml.Linq;
using Melrono.Bot.Oscova;
using Melrono.Bot.Oscova.Attributes;
using Xunit;
using static Melrono.Tests.Oscova.OscovaDialogTests;

namespace Melrono.Tests.Oscova.Siml
{
    /// <summary>
    /// One bot for the class: it imports the shop document and a document of rules, and trains once.
    /// </summary>
    public class OscovaSimlFixture
    {
        /// <summary>
        /// Each intent in this document exercises one response element family, and its expression
        /// is the message used by the matching theory row. The fruit set backs the {fruit} slot,
        /// and the action intent points at the id "shout".
        /// </summary>
        private const string Rules = @"<Siml>
  <set name='fruit'><item>apple</item><item>pear</item></set>
  <dialog name='rules'>
    <intent name='vars'><expression>vars</expression>
      <response>[<var.set name='a'>x</var.set><var.set name='a'>y</var.set><var.get name='a' />|<var.remove name='a' /><var.get name='a' />]</response></intent>
    <intent name='data'><expression>datalist</expression>
      <response><data.set name='colors'>red</data.set><data.set name='colors'>blue</data.set><data.list name='colors' /></response></intent>
    <intent name='datamap'><expression>datamap</expression>
      <response><data.map.insert name='m' key='k'>v</data.map.insert><data.map.get name='m' key='k' />|<data.map.remove name='m' key='k' /><data.map.get name='m' key='k' />|</response></intent>
    <intent name='maps'><expression>mapin</expression>
      <response><map.declare name='de'><item key='red' value='rot' /></map.declare><map.in name='de'>red</map.in>|<map.in name='de'>blue</map.in>|<map name='de'>red car</map></response></intent>
    <intent name='random'><expression>randomitem</expression>
      <response><random><item><uppercase>a</uppercase>b</item></random></response></intent>
    <intent name='script'><expression>script</expression>
      <response><script>1 + 1</script>|<script>var unused = 1;</script>|<b>bold</b></response></intent>
    <intent name='double'><expression>double {sys.number}</expression>
      <response><script>$sys.number * 2</script></response></intent>
    <intent name='action'><expression>run action</expression><action id='shout' /></intent>
    <intent name='fruit'><expression>i like {fruit}</expression>
      <response>A fruit: <uppercase>$fruit</uppercase></response></intent>
  </dialog>
</Siml>";

        public OscovaSimlFixture()
        {
            // The action dialog, both documents and training are set up in this order, so training
            // sees every intent before the first message.
            Bot = new OscovaBot();
            Bot.Dialogs.Add(new ActionDialog());
            Bot.Import(new[] { XDocument.Load("Data/OscovaSiml/shop.siml"), XDocument.Parse(Rules) });
            Bot.Trainer.StartTraining();
        }

        public OscovaBot Bot { get; }
    }

    /// <summary>
    /// Its action id matches the rules' action intent, so "run action" answers "ACTION".
    /// </summary>
    public class ActionDialog : Dialog
    {
        [Action(ID = "shout")]
        public void Shout(Context context, Result result) => result.SendResponse("ACTION");
    }

    /// <summary>
    /// xUnit creates the fixture once and hands the same instance to every test in the class.
    /// </summary>
    public class OscovaSimlTests : IClassFixture<OscovaSimlFixture>
    {
        private readonly OscovaSimlFixture _fixture;

        public OscovaSimlTests(OscovaSimlFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void ImportedDialogsAnswerAConversationWithTheirSimlResponses()
        {
            var bot = _fixture.Bot;
            // The order suffix uses the bot's own clock, formatted as yyyy-MM-dd.
            var ordered = " cm, ordered on " + bot.DateTime.ToString("yyyy-MM-dd") + ".";

            // Before the greeting, the pizza request gets the apology; after "hello", the same
            // message asks for a size.
            Assert.Equal("Sorry, friend.", Say(bot, "i want a pizza"));
            Assert.Matches("^(Hi|Hello), friend! Welcome to PIZZA PLACE.$", Say(bot, "hello"));
            Assert.Equal("Which size, small or large?", Say(bot, "i want a pizza"));
            Assert.Equal("A SMALL pizza is 25" + ordered, Say(bot, "tiny"));
            Assert.Equal("A LARGE pizza is 35" + ordered, Say(bot, "i want a huge pizza"));
            // Both sizes ordered in the conversation are stored, in order, in the main user's
            // "order" setting.
            Assert.Equal(new[] { "small", "large" }, bot.MainUser.Settings["order"].List);
            Assert.True(bot.Stats.SimlNodeCount > 0);
        }

        /// <summary>
        /// For "vars": a is set to x, then y, and read as "y"; after removal it reads as empty,
        /// giving "[y|]". For "mapin": red is in the map (true) and blue is not (false), and
        /// mapping "red car" gives "rot car". For "script": 1 + 1 renders "2", a declaration
        /// renders nothing, and the &lt;b&gt; tag stays as text.
        /// </summary>
        [Theory]
        [InlineData("vars", "[y|]")]
        [InlineData("datalist", "red, blue")]
        [InlineData("datamap", "v||")]
        [InlineData("mapin", "true|false|rot car")]
        [InlineData("randomitem", "Ab")]
        [InlineData("script", "2||<b>bold</b>")]
        [InlineData("double 2.5", "5")]
        [InlineData("run action", "ACTION")]
        [InlineData("i like pear", "A fruit: PEAR")]
        public void ResponseElementsFollowTheirRules(string message, string expected)
        {
            // Each row talks as a newly created user rather than the main user the conversation
            // test uses.
            Assert.Equal(expected, Say(_fixture.Bot, message, _fixture.Bot.CreateUser()));
        }
    }
}
