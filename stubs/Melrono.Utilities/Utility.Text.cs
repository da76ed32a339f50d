// Stand-in for Melrono.Utilities, the maker's helper library, which cannot be had.
// Utility.Text: word splitting, markers, ids and string similarity.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Melrono.Utilities.Enumerations;

namespace Melrono.Utilities
{
    public static partial class Utility
    {
        public static class Text
        {
            /// <summary>
            /// Splits the text into words on white space, dropping empty entries.
            /// </summary>
            public static string[] GetWords(string text)
            {
                if (string.IsNullOrEmpty(text))
                {
                    return new string[0];
                }

                return text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            }

            /// <summary>
            /// Returns the core of a word: the word less the leading and trailing characters that are
            /// neither letters, digits nor one of <paramref name="ignorableCharacters"/>.
            /// </summary>
            public static string GetSafeAlphaNumeric(string text, char[] ignorableCharacters)
            {
                if (string.IsNullOrEmpty(text))
                {
                    return string.Empty;
                }

                int start = 0;
                int end = text.Length - 1;
                while (start <= end && !IsSafe(text[start], ignorableCharacters))
                {
                    start++;
                }

                while (end >= start && !IsSafe(text[end], ignorableCharacters))
                {
                    end--;
                }

                return text.Substring(start, end - start + 1);
            }

            public static string GetUniqueId()
            {
                return Guid.NewGuid().ToString();
            }

            /// <summary>
            /// A new unique marker. It is one word of lower-case letters and digits ("qx", 32 hex digits, "xq"),
            /// so filters and tokenisers leave it alone.
            /// </summary>
            public static string GetMarker()
            {
                return "qx" + Guid.NewGuid().ToString("N") + "xq";
            }

            /// <summary>
            /// Splits the text on commas, trims each item and skips empty ones.
            /// </summary>
            public static IEnumerable<string> GetCommaSeparatedValues(string text)
            {
                if (string.IsNullOrEmpty(text))
                {
                    return new string[0];
                }

                return text.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
            }

            /// <summary>
            /// Turns a name such as "NewYork" or "HTTPServer" into words: "New York", "HTTP Server".
            /// </summary>
            public static string SeparateByCase(string text)
            {
                if (string.IsNullOrEmpty(text))
                {
                    return string.Empty;
                }

                var builder = new StringBuilder(text.Length + 4);
                for (int i = 0; i < text.Length; i++)
                {
                    char c = text[i];
                    if (i > 0 && char.IsUpper(c))
                    {
                        char previous = text[i - 1];
                        bool nextIsLower = i + 1 < text.Length && char.IsLower(text[i + 1]);
                        if (char.IsLower(previous) || (char.IsUpper(previous) && nextIsLower))
                        {
                            builder.Append(' ');
                        }
                    }

                    builder.Append(c);
                }

                return builder.ToString();
            }

            /// <summary>
            /// Replaces the first ordinal occurrence of <paramref name="search"/>; returns the text unchanged if there is none.
            /// </summary>
            public static string ReplaceFirst(string text, string search, string replacement)
            {
                if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(search))
                {
                    return text;
                }

                int index = text.IndexOf(search, StringComparison.Ordinal);
                if (index < 0)
                {
                    return text;
                }

                return text.Substring(0, index) + replacement + text.Substring(index + search.Length);
            }

            /// <summary>
            /// Similarity in [0,1]. <see cref="ComparisonAlgorithm.Jaccard"/> compares the sets of characters
            /// (case-insensitive); <see cref="ComparisonAlgorithm.JaccardIndex"/> compares the sets of words.
            /// Two empty inputs give 0.
            /// </summary>
            public static double GetSimilarity(string first, string second, ComparisonAlgorithm algorithm)
            {
                first = first ?? string.Empty;
                second = second ?? string.Empty;

                if (algorithm == ComparisonAlgorithm.Jaccard)
                {
                    return Jaccard(new HashSet<char>(first.ToLowerInvariant()), new HashSet<char>(second.ToLowerInvariant()));
                }

                return Jaccard(new HashSet<string>(GetWords(first), StringComparer.Ordinal), new HashSet<string>(GetWords(second), StringComparer.Ordinal));
            }

            /// <summary>
            /// True when the comparer treats "A" and "a" as equal.
            /// </summary>
            public static bool ComparerIgnoresCase(StringComparer comparer)
            {
                return comparer != null && comparer.Equals("A", "a");
            }

            /// <summary>
            /// The text after the first occurrence of <paramref name="marker"/> (compared ignoring case),
            /// or an empty string when the marker does not occur.
            /// </summary>
            public static string TextAfter(string text, string marker)
            {
                if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(marker))
                {
                    return string.Empty;
                }

                int index = text.IndexOf(marker, StringComparison.OrdinalIgnoreCase);
                return index < 0 ? string.Empty : text.Substring(index + marker.Length);
            }

            private static bool IsSafe(char c, char[] ignorableCharacters)
            {
                return char.IsLetterOrDigit(c) || (ignorableCharacters != null && Array.IndexOf(ignorableCharacters, c) >= 0);
            }

            private static double Jaccard<T>(HashSet<T> first, HashSet<T> second)
            {
                if (first.Count == 0 && second.Count == 0)
                {
                    return 0;
                }

                int common = first.Count(second.Contains);
                return (double)common / (first.Count + second.Count - common);
            }

            /// <summary>
            /// Lossless text compression: Base64 of the GZip of the UTF-8 bytes.
            /// </summary>
            public static class Compressor
            {
                public static string Compress(string text)
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(text);
                    using (var output = new MemoryStream())
                    {
                        using (var gzip = new GZipStream(output, CompressionLevel.Optimal))
                        {
                            gzip.Write(bytes, 0, bytes.Length);
                        }

                        return Convert.ToBase64String(output.ToArray());
                    }
                }

                public static string Decompress(string compressedText)
                {
                    byte[] bytes = Convert.FromBase64String(compressedText);
                    using (var input = new GZipStream(new MemoryStream(bytes), CompressionMode.Decompress))
                    using (var output = new MemoryStream())
                    {
                        input.CopyTo(output);
                        return Encoding.UTF8.GetString(output.ToArray());
                    }
                }
            }
        }
    }
}
