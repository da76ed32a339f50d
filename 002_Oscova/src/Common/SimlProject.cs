/*
 * Loads, describes and saves a SIML project, made of an XML project file holding metadata and a
 * directory of .siml documents next to it. Load reads the metadata, scans the document directory,
 * and rewrites the file when it carries a schema_version element. The file list is cached once
 * scanned, and enumerating the project loads each listed file as an XDocument. Save writes the
 * metadata back through ProjectDocument, and one static Logger is shared by every project.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Melrono.Log;

namespace Melrono.Bot.Common
{
    public class SimlProject : IEnumerable<XDocument>
    {
        /// <summary>
        /// Set by Scan even when the directory is missing, so SimlFiles scans at most once unless
        /// Scan is called again.
        /// </summary>
        private bool _filesAlreadyScanned;
        private readonly List<string> _simlFiles;
        private const string DefaultUnknownString = "Unknown";

        public static Logger Logger { get; }

        static SimlProject()
        {
            Logger = new Logger();
        }


        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<XDocument> GetEnumerator()
        {
            // Select is deferred, so every enumeration reads the files from disk again, and a file
            // that is not well-formed XML throws only when it is reached.
            var xmlList = SimlFiles.Select(XDocument.Load);
            return xmlList.GetEnumerator();
        }

        internal SimlProject()
        {
            AutoUpgraded = false;
            _simlFiles = new List<string>();

            SimlProfile = SimlProfile.Unknown;
            Name = DefaultUnknownString;
            BotName = DefaultUnknownString;
            DirectoryName = DefaultUnknownString;
            Author = DefaultUnknownString;
            Personality = DefaultUnknownString;
            // Load replaces this default with the file's value or with Unknown.
            StartDate = DateTime.Now.ToString("dd-MM-yyyy");
            Description = DefaultUnknownString;
            Notes = string.Empty;
        }

        /// <summary>
        /// Looks up the exact name first and falls back to its lowercase form, so the exact
        /// spelling wins when both exist. Returns null if neither spelling is present.
        /// </summary>
        private static XElement GetElementSmart(XContainer root, string elementName)
        {
            var element = root.Element(elementName);
            var smartElement = root.Element(elementName.ToLower());
            if (element == null) element = smartElement;
            return element;
        }

        public static SimlProject Load(string filePath)
        {
            var simlProject = new SimlProject();
            simlProject.FilePath = filePath;
            // The extension check ignores case and runs before the file is opened, so a wrong
            // extension throws before any XML is read.
            if (!filePath.ToLower().EndsWith(FileExtensions.SimlProjectFileExtension))
            {
                throw new FileLoadException("Project filename extension is wrong.");
            }
            var root = XDocument.Load(filePath).Root;
            var simlProfileElement = GetElementSmart(root, Tag.Element.StringTypes.SimlProfile);
            var nameElement = GetElementSmart(root, Tag.Element.StringTypes.Name);
            var directoryNameElement = GetElementSmart(root, Tag.Element.StringTypes.DirectoryName);
            var botNameElement = GetElementSmart(root, Tag.Element.StringTypes.BotName);
            var personalityElement = GetElementSmart(root, Tag.Element.StringTypes.Personality);
            var authorNameElement = GetElementSmart(root, Tag.Element.StringTypes.Author);
            var descriptionElement = GetElementSmart(root, Tag.Element.StringTypes.Description);
            var startDateElement = GetElementSmart(root, Tag.Element.StringTypes.StartDate);
            var notesElement = GetElementSmart(root, Tag.Element.StringTypes.Notes);

            // A missing profile element means Classic, while one whose text does not parse leaves
            // the constructor's Unknown in place.
            if (simlProfileElement != null)
            {
                SimlProfile simlProfile;
                if (Enum.TryParse(simlProfileElement.Value, true, out simlProfile))
                {
                    simlProject.SimlProfile = simlProfile;
                }
            }
            else
            {
                simlProject.SimlProfile = SimlProfile.Classic;
                Logger.Info<SimlProject>(
                    $"Project profile is set to {simlProject.SimlProfile} since the loading project file does not state the intended profile.");
            }


            simlProject.Name = nameElement?.Value ?? DefaultUnknownString;
            simlProject.DirectoryName = directoryNameElement?.Value ?? DefaultUnknownString;
            simlProject.BotName = botNameElement?.Value ?? DefaultUnknownString;
            simlProject.Personality = personalityElement?.Value ?? DefaultUnknownString;
            simlProject.Author = authorNameElement?.Value ?? DefaultUnknownString;
            simlProject.Description = descriptionElement?.Value ?? DefaultUnknownString;
            simlProject.StartDate = startDateElement?.Value ?? DefaultUnknownString;

            DateTime dateResult;
            // The start date is normalised to dd-MM-yyyy. The exact format is tried first in the
            // invariant culture, then any format the current culture can parse; text that fails
            // both, such as the Unknown default, is kept as it is.
            if (DateTime.TryParseExact(simlProject.StartDate, "dd-MM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateResult) || DateTime.TryParse(simlProject.StartDate, out dateResult))
            {
                simlProject.StartDate = dateResult.ToString("dd-MM-yyyy");
            }

            simlProject.Notes = notesElement?.Value ?? String.Empty;
            // Scanning here needs FilePath and DirectoryName to be set already, because
            // ProjectDirectory is built from them.
            simlProject.Scan();
            // ProjectDocument never writes schema_version, so saving drops that element and a
            // later Load of the same file does not rewrite it again.
            var upgradeNeeded = root?.Element("schema_version") != null;
            if (upgradeNeeded)
            {
                simlProject.Save();
                simlProject.AutoUpgraded = true;
            }
            return simlProject;
        }

        public void Scan()
        {
            // The list is rebuilt from scratch; if ProjectDirectory does not exist, it stays
            // empty.
            _simlFiles.Clear();
            if (Directory.Exists(ProjectDirectory))
            {
                Logger.Info<SimlProject>($@"Project directory {ProjectDirectory} doesn't exist. Attempting to reload the project.");
                // Matches .siml files in all subfolders and adds them in the order GetFiles
                // returns them.
                var files = Directory.GetFiles(ProjectDirectory, "*.siml", SearchOption.AllDirectories);
                foreach (var file in files)
                {
                    Logger.Info<SimlProject>(
                        $" Found a siml document {file}");
                    _simlFiles.Add(file);
                }
            }
            _filesAlreadyScanned = true;
        }
        public XDocument ProjectDocument
        {
            get
            {
                // Built fresh on each access from the current property values, with elements
                // always in the same order. FilePath, the file list and AutoUpgraded are not
                // written.
                var simlDoc = new XDocument();
                var simlProject = new XElement(Tag.Element.StringTypes.Project);
                simlProject.Add(new XElement(Tag.Element.StringTypes.SimlProfile, SimlProfile.ToString()));
                simlProject.Add(new XElement(Tag.Element.StringTypes.Name, Name));
                simlProject.Add(new XElement(Tag.Element.StringTypes.DirectoryName, DirectoryName));
                simlProject.Add(new XElement(Tag.Element.StringTypes.BotName, BotName));
                simlProject.Add(new XElement(Tag.Element.StringTypes.Personality, Personality));
                simlProject.Add(new XElement(Tag.Element.StringTypes.Author, Author));
                simlProject.Add(new XElement(Tag.Element.StringTypes.Description, Description));
                simlProject.Add(new XElement(Tag.Element.StringTypes.StartDate, StartDate));
                simlProject.Add(new XElement(Tag.Element.StringTypes.Notes, Notes));
                simlDoc.Add(simlProject);
                return simlDoc;
            }
        }

        /// <summary>
        /// FilePath must be set. A FilePath in folder Bots with DirectoryName Docs gives Bots
        /// joined with Docs; if DirectoryName is an absolute path, Path.Combine returns it alone.
        /// </summary>
        public string ProjectDirectory => Path.Combine(Path.GetDirectoryName(FilePath), DirectoryName);

        public List<string> SimlFiles
        {
            get
            {
                if (!_filesAlreadyScanned)
                {
                    Scan();
                }
                return _simlFiles;
            }
        }

        public SimlProfile SimlProfile { get; internal set; }

        public string DirectoryName { get; internal set; }

        public string BotName { get; internal set; }

        public string StartDate { get; internal set; }

        public string Description { get; internal set; }

        public string Author { get; internal set; }

        public string Name { get; internal set; }

        public string Notes { get; internal set; }

        public string Personality { get; internal set; }

        public string FilePath { get; internal set; }

        public bool AutoUpgraded { get; private set; }

        public void Save()
        {
            Logger.Info<SimlProject>($@"Attempting to save project to file at {FilePath}");
            var writeSettings = new XmlWriterSettings()
            {
                Encoding = Encoding.UTF8,
                Indent = true
            };
            // Overwrites the file at FilePath with indented UTF-8 XML.
            var writer = XmlWriter.Create(FilePath, writeSettings);
            ProjectDocument.Save(writer);
            writer.Close();
        }
    }
}
