/*
 * Gives a word's float array the arithmetic the vocabulary needs: norm, in-place scaling,
 * element-wise sum and difference returning new unnamed vectors, Euclidean distance and cosine
 * similarity. Two ranking routines score a collection against this vector and return the
 * highest-similarity matches, leaving out this exact object. Element-wise operations take their
 * length from this vector and expect the other to be at least as long.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melrono.Log;
using Melrono.Utilities;

namespace Melrono.Oryzer.TextRepresentation
{
    /// <summary>
    /// Represents a vector form for a word or a paragraph.
    /// </summary>
    public class WordVector
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WordVector"/> class.
        /// </summary>
        /// <param name="word">The word.</param>
        /// <param name="data">Dimension values.</param>
        public WordVector(string word, float[] data)
        {
            Word = word;
            Data = data;
        }

        /// <summary>
        /// The empty word marks computed vectors such as sums and sentence averages.
        /// </summary>
        public WordVector(float[] vector):this(string.Empty,vector)
        {
        }

        /// <summary>
        /// The word
        /// </summary>
        public string Word { get; }

        /// <summary>
        /// The data
        /// </summary>
        public float[] Data { get; }

        public float Norm()
        {
            float norm = 0;
            for (int i = 0; i < Data.Length; i++)
            {
                norm += Data[i] * Data[i];
            }
            return (float)Math.Sqrt(norm);
        }

        /// <summary>
        /// Scales in place, changing every vocabulary entry that holds this object; callers clone
        /// first when that matters.
        /// </summary>
        public void Multiply(float a)
        {
            for (int i = 0; i < Data.Length; i++)
            {
                Data[i] *= a;
            }
        }

        public WordVector Add(WordVector wordVector)
        {
            var result = new float[Data.Length];
            for (int i = 0; i < Data.Length; i++)
            {
                result[i] = Data[i] + wordVector.Data[i];
            }
            return new WordVector(result);
        }

        public WordVector Subtract(WordVector wordVector)
        {
            var result = new float[Data.Length];
            for (int i = 0; i < Data.Length; i++)
            {
                result[i] = Data[i] - wordVector.Data[i];
            }
            return new WordVector(result);
        }

        public static WordVector operator +(WordVector word1, WordVector word2) => word1.Add(word2);
        public static WordVector operator -(WordVector word1, WordVector word2) => word1.Subtract(word2);

        /// <summary>
        /// Euclidean distance, e.g. (0,0) to (3,4) gives 5.
        /// </summary>
        public float GetDistance(WordVector wordVector)
        {
            return (float)Math.Sqrt(Subtract(wordVector).Data.Select(x => x * x).Sum());
        }

        public VectorComparison GetCosineSimilarity(WordVector wordVector)
        {
            return new VectorComparison(wordVector, GetCosineSimilarity(this, wordVector));
        }

        /// <summary>
        /// The query object is filtered out by reference, then each candidate is scored in parallel
        /// and all scores are sorted by descending similarity.
        /// </summary>
        internal IEnumerable<VectorComparison> GetCosineNearest(IEnumerable<WordVector> wordVectors, int maxCount)
        {
            return wordVectors.Where(w => !ReferenceEquals(w, this)).AsParallel().Select(GetCosineSimilarity).OrderByDescending(s => s.Similarity).Take(maxCount);
        }

        /// <summary>
        /// Keeps the maxCount + 1 best scores by overwriting the weakest kept one when a better
        /// score arrives, leaving a spare slot for the query itself. After dropping the query by
        /// reference it returns the top maxCount, e.g. up to 5 of 6 kept for maxCount 5.
        /// </summary>
        internal IEnumerable<VectorComparison> GetCosineNearestEx(IEnumerable<WordVector> wordVectors, int maxCount)
        {
            maxCount++;
            var list = new List<VectorComparison>(maxCount);
            foreach (var wv in wordVectors)
            {
                var comparison = GetCosineSimilarity(wv);
                if (list.Count != maxCount)
                {
                    list.Add(comparison);
                }
                else
                {
                    var weakest = 0;
                    for (int index = 1; index < maxCount; index++)
                    {
                        if (list[index].Similarity < list[weakest].Similarity)
                        {
                            weakest = index;
                        }
                    }
                    if (list[weakest].Similarity < comparison.Similarity)
                    {
                        list[weakest] = comparison;
                    }
                }
            }

            list.RemoveAll(c => ReferenceEquals(c.WordVector, this));

            return list.OrderByDescending(s => s.Similarity).Take(maxCount - 1);
        }

        /// <summary>
        /// Dot product over the product of norms, e.g. (1,0) with (1,1) gives 1 / (1 × 1.414) ≈
        /// 0.707; returns 0 when either vector is all zeros.
        /// </summary>
        internal static float GetCosineSimilarity(WordVector source, WordVector target)
        {
            float dotProduct = 0;
            for (int i = 0; i < source.Data.Length; i++)
            {
                dotProduct += source.Data[i] * target.Data[i];
            }
            var denominator = source.Norm() * target.Norm();
            if (denominator == 0)
            {
                return 0;
            }
            return dotProduct / denominator;
        }
        
        public override string ToString()
        {
            // Invariant culture keeps '.' as the decimal separator, matching the text format the
            // vocabulary saves and parses.
            var vectorInfo = string.Join(" ", Data.Select(v => v.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            return $"{Word} {vectorInfo}";
        }
    }

    /// <summary>
    /// Selects the file layout for VectorVocabulary.Load and Save.
    /// </summary>
    public enum VectorDataFormat
    {
        Text,
        Binary
    }
}
