using System;
using System.Xml.Linq;
using Melrono.Oryzer.Convolution;

namespace Melrono.Bot.Oscova.Internal
{
    /// <summary>
    /// The saved form of a training: the format version and the classifier.
    /// </summary>
    internal class TrainingData
    {
        /// <summary>
        /// New instances carry this version. Deserialize keeps the document's value instead, null
        /// when the attribute is missing.
        /// </summary>
        public const string LatestVersion = "2.0";

        public string Version { get; private set; } = LatestVersion;

        public AutoClassifier Classifier { get; set; }

        public XDocument Serialize()
        {
            // With a null Classifier, only the root and its version attribute are written.
            return new XDocument(new XElement(nameof(TrainingData), new XAttribute(nameof(Version), Version), Classifier?.Save()));
        }

        /// <summary>
        /// Reads saved training data. A missing or unreadable classifier leaves <see cref="Classifier"/> null.
        /// </summary>
        public static TrainingData Deserialize(XDocument document)
        {
            var root = document.Root;
            var data = new TrainingData { Version = (string)root?.Attribute(nameof(Version)) };
            var classifier = root?.Element(nameof(AutoClassifier));
            // A load failure is logged and not rethrown, so callers must accept a null Classifier.
            // A null Root leaves Version null as well.
            try
            {
                data.Classifier = classifier == null ? null : AutoClassifier.Load(classifier);
            }
            catch (Exception exception)
            {
                OscovaBot.Logger.Error(exception);
            }
            return data;
        }
    }
}
