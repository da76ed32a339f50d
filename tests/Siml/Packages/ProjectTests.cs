/*
 * Writes a throwaway project and loads it: two SIML files, one nested a directory deeper, and a
 * .simlproj whose directory element is written in either casing. After SimlProject.Load, Scan must
 * collect both files. Adding the project to a SimlBot must then make both patterns answer, with
 * the project reporting the Classic profile and its start date as written.
 */
using System.Globalization;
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
            // The Theory passes "DirectoryName" and "directoryname", so both spellings of the
            // element must lead Load to the "files" directory.
            File.WriteAllText(path, $"<Project><Name>p</Name><{directoryElement}>files</{directoryElement}><StartDate>05-03-2024</StartDate></Project>");

            var culture = CultureInfo.CurrentCulture;
            // Load runs under en-US, and the caller's culture is put back straight after. The
            // start date "05-03-2024" is then expected to read back as exactly the same text.
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            var project = SimlProject.Load(path);
            CultureInfo.CurrentCulture = culture;
            project.Scan();
            var bot = new SimlBot();
            bot.AddSiml(project);
            Assert.Equal(SimlProfile.Classic, project.SimlProfile);
            Assert.Equal("05-03-2024", project.StartDate);
            // A count of two shows Scan also picked up b.siml under files/more, not just the top
            // level.
            Assert.Equal(2, project.SimlFiles.Count);
            Assert.Equal("Hi from a.", bot.Chat("hello").BotMessage);
            Assert.Equal("Bye from b.", bot.Chat("bye").BotMessage);
        }
    }
}
