/*
 * Gathers the names of elements and attributes in SIML documents, packages and projects, the
 * project file extension, and an attribute for marking deprecated tags. Concept and Model are
 * XName values for LINQ to XML, and the nested names are const strings.
 */
using System.Xml.Linq;

namespace Melrono.Bot.Common
{
    /// <summary>
    /// Names of the elements and attributes of SIML documents, packages and projects.
    /// </summary>
    internal static class Tag
    {
        /// <summary>
        /// Initialized once when the class is first used; the string converts implicitly to an
        /// XName in no namespace.
        /// </summary>
        public static XName Concept { get; } = "concept";

        public static XName Model { get; } = "model";

        public static class Element
        {
            public static class StringTypes
            {
                /// <summary>
                /// Body has the same value as ElementNames.Root, since both are SimlTags.Siml; the
                /// names after it are PascalCase literals.
                /// </summary>
                public const string SimlPackage = SimlTags.SimlPackage;
                public const string Body = SimlTags.Siml;
                public const string Project = "Project";
                public const string SimlProfile = "SimlProfile";
                public const string Name = "Name";
                public const string DirectoryName = "DirectoryName";
                public const string BotName = "BotName";
                public const string Personality = "Personality";
                public const string Author = "Author";
                public const string Description = "Description";
                public const string StartDate = "StartDate";
                public const string Notes = "Notes";
            }
        }

        public static class Attribute
        {
            public static class StringTypes
            {
                public const string Profile = SimlTags.ProfileAttribute;
                public const string Type = "type";
            }
        }

        public static class Const
        {
            public static class ScriptTypes
            {
                public const string JavaScript = "javascript";
            }
        }
    }

    internal static class FileExtensions
    {
        /// <summary>
        /// Includes the leading dot.
        /// </summary>
        public const string SimlProjectFileExtension = ".simlproj";
    }

    /// <summary>
    /// Marks a <see cref="SimlTags"/> constant whose tag is deprecated.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class DeprecatedTagAttribute : System.Attribute
    {
        /// <summary>
        /// The message passed here is returned by Message. Because AttributeUsage allows only
        /// fields, the attribute can be placed on const members such as those of SimlTags.
        /// </summary>
        public DeprecatedTagAttribute(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }
}
