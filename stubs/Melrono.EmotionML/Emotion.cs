// Stand-in for Melrono.EmotionML, the maker's EmotionML library, which cannot be had.
// One emotion of an EmotionML document, known by its id.
namespace Melrono.EmotionML
{
    public class Emotion
    {
        public Emotion(string id)
        {
            Id = id;
        }

        public string Id { get; }
    }
}
