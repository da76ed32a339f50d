using System.Collections.Generic;
using System.IO;

using System.Xml.Linq;

namespace Melrono.Bot.Siml.Utilities
{
    public class SimlFileManager
    {
        private readonly Dictionary<string, string> _files;

        public SimlFileManager(string settingsDirectory)
        {
            // Create a case-insensitive dictionary
            // to store local file name to fully-qualified path mapping
            _files = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);

            // Build a list of local files from settings directory
            // and add them to the dictionary
            if (Directory.Exists(settingsDirectory))
            {
                // Only the top level is searched; each file is fully loaded, so malformed XML
                // throws from the constructor.
                string[] localFiles = Directory.GetFiles(settingsDirectory, "*.settings");
                foreach (string localFile in localFiles)
                {
                    XAttribute fileIdAttribute = XDocument.Load(localFile).Root?.Attribute("id");

                    if (fileIdAttribute != null)
                    {
                        // When ids repeat, case-insensitively, the first file GetFiles returns
                        // keeps the id; that order is not guaranteed.
                        if (!_files.ContainsKey(fileIdAttribute.Value))
                        {
                            _files.Add(fileIdAttribute.Value, localFile);
                        }
                    }
                }
            }
        }

        public void SaveDocument(string fileId, XDocument document)
        {
            // Unknown ids and rootless documents are skipped silently; no new file is created.
            if (_files.ContainsKey(fileId))
            {
                // Get the root element
                XElement xmlElement = document.Root;
                if (xmlElement != null)
                {
                    // Add the id to identify it
                    if (xmlElement.Attribute("id") == null)
                    {
                        // An existing id, even a different one, is kept as is.
                        xmlElement.Add(new XAttribute("id", fileId));
                    }
                    document.Save(_files[fileId]);
                }
            }
        }
    }
}
