/*
 * Checks that SIML documents survive conversion to a package and still answer in a new bot.
 * ClassicPackage turns two documents into package text through a SimlBot's PackageManager, and
 * WritePackage stores that text as a .spackage file in a new temp directory. The first two tests
 * load a package into a fresh SimlBot or OscovaBot and expect answers from both source documents.
 * The Theory tests load a package or resource from a loadfile element inside a response, and check
 * that file names not ending in .spackage are refused.
 */
using System.IO;
using System.Xml.Linq;
using Melrono.Bot.Oscova;
using Melrono.Bot.Siml;
using Melrono.Tests.Oscova;
using Xunit;

namespace Melrono.Tests.Siml.Packages
{
    public class PackageTests
    {
        /// <summary>
        /// Each call makes its own temp subdirectory, so the fixed name "two.spackage" never
        /// clashes between tests. The extension matters because LoadFromFile refuses other names,
        /// as OnlySpackageFilesLoad shows.
        /// </summary>
        private static string WritePackage(string package)
        {
            var path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "two.spackage");
            File.WriteAllText(path, package);
            return path;
        }

        /// <summary>
        /// The first document defines the set "fruit" and uses it in the pattern "i like
        /// [package:fruit]". The test that loads this package expects the set's items to be
        /// readable as bot.Sets["package"] and "pear" to match that pattern.
        /// </summary>
        private static string ClassicPackage() => new SimlBot().PackageManager.ConvertToPackage(new[]
        {
            XDocument.Parse("<Siml><set name=\"fruit\"><item>apple</item><item>pear</item></set><concept name=\"a\">" +
                            "<model><pattern>hello</pattern><response>Hi from a.</response></model>" +
                            "<model><pattern>i like [package:fruit]</pattern><response>A fruit.</response></model></concept></Siml>"),
            XDocument.Parse("<Siml><concept name=\"b\"><model><pattern>bye</pattern><response>Bye from b.</response></model></concept></Siml>")
        });

        [Fact]
        public void PackageOfTwoDocumentsAnswersInANewSimlBot()
        {
            var bot = new SimlBot();
            bot.PackageManager.LoadFromFile(WritePackage(ClassicPackage()));
            Assert.Equal("Hi from a.", bot.Chat("hello").BotMessage);
            Assert.Equal("Bye from b.", bot.Chat("bye").BotMessage);
            Assert.Equal("A fruit.", bot.Chat("i like pear").BotMessage);
            Assert.Equal(new[] { "apple", "pear" }, bot.Sets["package"].GetValues());
        }

        [Fact]
        public void PackageOfTwoDocumentsAnswersInANewOscovaBot()
        {
            // The package is built by one PackageManager and bot, then loaded from a string into a
            // second, untouched bot. So the answers can only come from the package text.
            var package = new PackageManager(new OscovaBot()).ConvertToPackage(new[]
            {
                XDocument.Parse("<Siml><dialog name=\"a\"><intent name=\"greet\"><expression>hello there</expression><response>Hi from a.</response></intent></dialog></Siml>"),
                XDocument.Parse("<Siml><dialog name=\"b\"><intent name=\"leave\"><expression>goodbye my friend</expression><response>Bye from b.</response></intent></dialog></Siml>")
            });
            var bot = new OscovaBot();
            new PackageManager(bot).LoadFromString(package);
            // Training runs after the package is loaded, so both imported intents are there before
            // Say sends the expressions.
            bot.Trainer.StartTraining();
            Assert.Equal("Hi from a.", OscovaDialogTests.Say(bot, "hello there"));
            Assert.Equal("Bye from b.", OscovaDialogTests.Say(bot, "goodbye my friend"));
        }

        [Theory]
        [InlineData(null, "bye", "Bye from b.")]
        [InlineData("resource:embedded.siml", "ping", "Pong from a resource.")]
        public void UrisLoadAPackageOrAResourceWhileChatting(string uri, string message, string answer)
        {
            var bot = new SimlBot();
            // With a null uri, the loadfile target is "package:" plus the path of a freshly
            // written package, and "bye" must then answer from document b. Otherwise the resource
            // URI is used as given. Because the reply to "learn" is exactly "Learnt.", the
            // loadfile element must add no text of its own.
            bot.AddSiml($"<Siml><concept name=\"c\"><model><pattern>learn</pattern><response><loadfile>{uri ?? "package:" + WritePackage(ClassicPackage())}</loadfile>Learnt.</response></model></concept></Siml>");
            Assert.Equal("Learnt.", bot.Chat("learn").BotMessage);
            Assert.Equal(answer, bot.Chat(message).BotMessage);
        }

        [Theory]
        [InlineData("two.siml")]
        [InlineData("two.spackage.txt")]
        public void OnlySpackageFilesLoad(string file)
        {
            // Neither file is ever written. Both names, one with a different extension and one
            // with .spackage in the middle, must fail with FileLoadException.
            Assert.Throws<FileLoadException>(() => new SimlBot().PackageManager.LoadFromFile(file));
        }
    }
}
