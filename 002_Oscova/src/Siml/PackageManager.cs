/*
 * Loads SIML packages into a bot and builds packages from documents. A package string is parsed
 * and then imported in a different way depending on whether the bot is a SimlBot or an OscovaBot.
 * Files must end in .spackage, compared case-insensitively, and are read whole. ConvertToPackage
 * goes the other way, combining SIML documents with the bot's profile.
 */
using Melrono.Bot.Common;
using Melrono.Bot.Common.Extensions;
using Melrono.Bot.Common.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Melrono.Bot.Siml
{
    public class PackageManager
    {
        private readonly IBot _mainBot;
        public PackageManager(IBot mainBot)
        {
            _mainBot = mainBot;
        }
        /// <summary>
        /// If the bot is neither type, the package is parsed and nothing is imported.
        /// </summary>
        public void LoadFromString(string packageString)
        {
            SimlPackage package = SimlPackage.Parse(packageString);

            // Import to SimlBot
            if (_mainBot.Is<SimlBot>())
            {
                SimlBot simlBot = _mainBot.As<SimlBot>();
                // LoadStartTime and StartupTime bracket the import and the package-set update, so
                // their difference measures this load.
                simlBot.Stats.LoadStartTime = DateTime.Now;
                simlBot.AddSiml(package);
                // Only the first PackageSet among the bot's sets receives the package; if there is
                // none, the null-conditional call skips this step.
                simlBot.Sets.OfType<Collections.PackageSet>().FirstOrDefault()?.Add(simlBot.Sets, package);
                simlBot.Stats.StartupTime = DateTime.Now;
            }
            // Import to OscovaBot
            else if (_mainBot.Is<Oscova.OscovaBot>())
            {
                _mainBot.As<Oscova.OscovaBot>().Import(package);
            }
        }
        public void LoadFromFile(string filePath)
        {
            // The extension check lower-cases the path, so ".SPACKAGE" is accepted; any other
            // extension throws before the file is read.
            if (!filePath.ToLower().EndsWith(".spackage"))
            {
                throw new FileLoadException("Files should be in '.spackage' format to load.");
            }
            LoadFromString(File.ReadAllText(filePath));
        }
        public string ConvertToPackage(IEnumerable<XDocument> simlDocuments)
        {
            SimlProfile profile = _mainBot.GetProfile();

            return SimlPackage.ConvertToPackage(simlDocuments, profile);
        }
    }
}
