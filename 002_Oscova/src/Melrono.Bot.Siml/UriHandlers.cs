using System;
using System.Collections.Generic;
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
            return SimlPackage.Load(Uri.UnescapeDataString(uri.AbsolutePath));
        }
    }

    /// <summary>
    /// resource: loads SIML documents embedded as resources.
    /// </summary>
    public class ResourceUriHandler : IUriHandler
    {
        public string Scheme => "resource";

        public IEnumerable<XDocument> Load(Uri uri)
        {
            throw new NotImplementedException("issue: SIML packages and projects, JavaScript, saving");
        }
    }
}
