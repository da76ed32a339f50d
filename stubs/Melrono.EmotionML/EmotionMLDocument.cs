// Stand-in for Melrono.EmotionML, the maker's EmotionML library, which cannot be had.
// The emotions of an EmotionML document, looked up by id ignoring case.
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Melrono.EmotionML
{
    /// <summary>
    /// Starts empty; <see cref="Load"/> adds the emotions of an emotionml element.
    /// </summary>
    public class EmotionMLDocument
    {
        private readonly Dictionary<string, Emotion> emotions = new Dictionary<string, Emotion>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Adds each emotion child with an id, in whatever namespace, as W3C EmotionML writes them.
        /// </summary>
        public void Load(XElement emotionml)
        {
            foreach (var element in emotionml.Elements())
            {
                var id = element.Attribute("id")?.Value;
                if (element.Name.LocalName == "emotion" && !string.IsNullOrEmpty(id)) emotions[id] = new Emotion(id);
            }
        }

        public bool ContainsEmotion(string emotionId)
        {
            return emotionId != null && emotions.ContainsKey(emotionId);
        }

        /// <summary>
        /// The emotion with that id, or null.
        /// </summary>
        public Emotion GetEmotionById(string emotionId)
        {
            return emotionId != null && emotions.TryGetValue(emotionId, out Emotion emotion) ? emotion : null;
        }
    }
}
