using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Melrono.Bot.Common;

namespace Melrono.Bot.Siml
{
    /// <summary>
    /// Loads SIML documents named by a URI of one scheme (see <see cref="SimlClassicInterpreter.UriHandlers"/>).
    /// </summary>
    public interface IUriHandler
    {
        string Scheme { get; }

        IEnumerable<XDocument> Load(Uri uri);
    }

    /// <summary>
    /// package:/path/file.spackage loads the documents of a SIML package file.
    /// </summary>
    public class PackageUriHandler : IUriHandler
    {
        public string Scheme => "package";

        public IEnumerable<XDocument> Load(Uri uri)
        {
            // AbsolutePath keeps percent escapes: package:/my%20bots/a.spackage gives /my
            // bots/a.spackage.
            return SimlPackage.Load(Uri.UnescapeDataString(uri.AbsolutePath));
        }
    }

    /// <summary>
    /// resource:Name.siml loads the SIML document embedded as the resource Name.siml in a loaded assembly.
    /// </summary>
    public class ResourceUriHandler : IUriHandler
    {
        public string Scheme => "resource";

        public IEnumerable<XDocument> Load(Uri uri)
        {
            var name = Uri.UnescapeDataString(uri.AbsolutePath);
            // Dynamic assemblies are skipped because they cannot supply manifest resources. The
            // first assembly that has the name wins.
            var stream = AppDomain.CurrentDomain.GetAssemblies().Where(assembly => !assembly.IsDynamic).Select(assembly => assembly.GetManifestResourceStream(name)).FirstOrDefault(s => s != null);
            if (stream == null) throw new FileNotFoundException($"No SIML resource named {name}.", name);
            using (stream)
            {
                // The document is read fully before the stream is closed.
                return new[] { XDocument.Load(stream) };
            }
        }
    }
}
