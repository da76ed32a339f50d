// Stand-in for Melrono.EmotionML, the maker's EmotionML library, which cannot be had.
// The emotions of an EmotionML document, looked up by id ignoring case.
using System;
using System.Collections.Generic;

namespace Melrono.EmotionML
{
    /// <summary>
    /// Starts empty; nothing in this project fills it yet, so no way to load emotions is offered.
    /// </summary>
    public class EmotionMLDocument
    {
        private readonly Dictionary<string, Emotion> emotions = new Dictionary<string, Emotion>(StringComparer.OrdinalIgnoreCase);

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
