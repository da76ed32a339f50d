/*
 * Saves a bot's settings, user settings, maps and sets through SimlFileManager and reloads them
 * into a new bot. The source bot gets a bot variable, a set, a paired map and two user setting
 * values, and chats once. Its four documents are saved to .settings files named by id. A fresh bot
 * reads them back, through AddSiml for the settings and element by element for maps and sets. The
 * test expects every document to serialise to identical text and the map pair to work in both
 * directions.
 */
using System.IO;
using System.Xml.Linq;
using Melrono.Bot.Siml;
using Melrono.Bot.Siml.Utilities;
using Xunit;

namespace Melrono.Tests.Siml.Packages
{
    public class SaveTests
    {
        [Fact]
        public void SettingsMapsAndSetsSavedByIdReadBackTheSameInAFreshBot()
        {
            var source = new SimlBot();
            source.AddSiml("<Siml><bot><variable name=\"color\" value=\"red\" /></bot><set name=\"pet\"><item>cat</item><item>dog</item></set>" +
                           "<map name=\"short\" pair=\"long\"><item name=\"tv\" value=\"television\" /></map>" +
                           "<concept name=\"c\"><model><pattern>hello</pattern><response>Hi.</response></model></concept></Siml>");
            // "likes" gets two values, so the saved user document must round-trip a setting
            // holding more than one value.
            source.MainUser.Settings["likes"].Add("tea");
            source.MainUser.Settings["likes"].Add("cake");
            source.Chat("hello");

            var directory = Directory.CreateTempSubdirectory().FullName;
            var ids = new[] { "bot", "user", "maps", "sets" };
            // Each .settings file is written first with just a file element carrying its id.
            // SimlFileManager is then created over that directory, and SaveDocument is called with
            // the same four ids.
            foreach (var id in ids) File.WriteAllText(Path.Combine(directory, id + ".settings"), $"<file id=\"{id}\" />");
            var files = new SimlFileManager(directory);
            files.SaveDocument("bot", source.Settings.GetDocument());
            files.SaveDocument("user", source.MainUser.Settings.GetDocument());
            files.SaveDocument("maps", source.Maps.GetDocument());
            files.SaveDocument("sets", source.Sets.GetDocument());

            // Local helper reading back the saved file for an id from the same temp directory.
            XDocument Load(string id) => XDocument.Load(Path.Combine(directory, id + ".settings"));
            var fresh = new SimlBot();
            fresh.AddSiml(Load("bot"));
            fresh.AddSiml(Load("user"));
            // Maps and sets are not passed to AddSiml. Each child of the saved root is handed to
            // Maps.Add or Sets.Add one at a time.
            foreach (var map in Load("maps").Root.Elements()) fresh.Maps.Add(map);
            foreach (var set in Load("sets").Root.Elements()) fresh.Sets.Add(set);

            Assert.Equal(source.Settings.GetDocument().ToString(), fresh.Settings.GetDocument().ToString());
            Assert.Equal(source.MainUser.Settings.GetDocument().ToString(), fresh.MainUser.Settings.GetDocument().ToString());
            Assert.Equal(source.Maps.GetDocument().ToString(), fresh.Maps.GetDocument().ToString());
            Assert.Equal(source.Sets.GetDocument().ToString(), fresh.Sets.GetDocument().ToString());
            Assert.Equal("television", fresh.Maps["short"]["tv"].Value);
            // "short" was declared with pair="long", so re-adding it must also rebuild the reverse
            // map "long" holding "television".
            Assert.True(fresh.Maps["long"].Contains("television"));
            // computed settings are not saved, so the fresh bot's stay its own
            Assert.Equal(fresh.ID, fresh.Settings.GetValue("botid"));
            Assert.Equal(fresh.MainUser.ID, fresh.MainUser.Settings.GetValue("id"));
            Assert.Equal("0", fresh.Settings.GetValue("brainsize"));
        }
    }
}
