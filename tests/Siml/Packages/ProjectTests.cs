using System.IO;
using Melrono.Bot.Common;
using Melrono.Bot.Siml;
using Xunit;

namespace Melrono.Tests.Siml.Packages
{
    public class ProjectTests
    {
        [Theory]
        [InlineData("DirectoryName")]
        [InlineData("directoryname")]
        public void ProjectLoadsTheSimlFilesUnderItsDirectory(string directoryElement)
        {
            var root = Directory.CreateTempSubdirectory().FullName;
            Directory.CreateDirectory(Path.Combine(root, "files", "more"));
            File.WriteAllText(Path.Combine(root, "files", "a.siml"), "<Siml><concept name=\"a\"><model><pattern>hello</pattern><response>Hi from a.</response></model></concept></Siml>");
            File.WriteAllText(Path.Combine(root, "files", "more", "b.siml"), "<Siml><concept name=\"b\"><model><pattern>bye</pattern><response>Bye from b.</response></model></concept></Siml>");
            var path = Path.Combine(root, "bot.simlproj");
            File.WriteAllText(path, $"<Project><Name>p</Name><{directoryElement}>files</{directoryElement}></Project>");

            var project = SimlProject.Load(path);
            var bot = new SimlBot();
            bot.AddSiml(project);
            Assert.Equal(SimlProfile.Classic, project.SimlProfile);
            Assert.Equal("Hi from a.", bot.Chat("hello").BotMessage);
            Assert.Equal("Bye from b.", bot.Chat("bye").BotMessage);
        }
    }
}
