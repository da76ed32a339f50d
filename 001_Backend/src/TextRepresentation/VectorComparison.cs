/*
 * Pairs a candidate vector with its cosine similarity to a query, as the nearest-neighbour
 * searches return them.
 */
namespace Melrono.Oryzer.TextRepresentation
{
    public class VectorComparison
    {
        public VectorComparison(WordVector wordVector, float similarity)
        {
            WordVector = wordVector;
            Similarity = similarity;
        }

        public WordVector WordVector { get; }
        public float Similarity { get; }
    }
}
