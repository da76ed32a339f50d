// Stand-in for Melrono.WordNet, the maker's WordNet library, which cannot be had.
// Rates how close two English words are in meaning, from the WordNet 3.0 database files.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Melrono.WordNet
{
    /// <summary>
    /// Construction is cheap; nothing is read until <see cref="Load"/>.
    /// Similarity: 1 when the words share a synset, 1/2 when a synset of one is a direct hypernym, hyponym
    /// or "similar to" neighbour of a synset of the other, 1/3 when their synsets share such a neighbour
    /// (two steps apart), and exactly 0 otherwise or when either word is unknown.
    /// </summary>
    public class WordNetEngine
    {
        private const int CacheLimit = 100000;

        private static readonly string[] PartNames = { "noun", "verb", "adj", "adv" };

        // Suffix rules of WordNet's morphy (pairs of suffix and replacement) for nouns, verbs, adjectives and adverbs.
        private static readonly string[][] SuffixRules =
        {
            new[] { "s", "", "ses", "s", "xes", "x", "zes", "z", "ches", "ch", "shes", "sh", "men", "man", "ies", "y" },
            new[] { "s", "", "ies", "y", "es", "e", "es", "", "ed", "e", "ed", "", "ing", "e", "ing", "" },
            new[] { "er", "", "est", "", "er", "e", "est", "e" },
            new string[0]
        };

        private volatile Database database;

        public bool IsLoaded => database != null;

        /// <summary>
        /// Reads the WordNet 3.0 database in <paramref name="directory"/> (for example /usr/share/wordnet, where Debian's
        /// wordnet-base puts it): index.noun, index.verb, index.adj and index.adv, the matching data files, and the
        /// exception lists noun.exc, verb.exc, adj.exc and adv.exc where present. Synsets are read from the data
        /// files by byte offset when first needed.
        /// </summary>
        public void Load(string directory)
        {
            var loaded = new Database();
            for (int part = 0; part < PartNames.Length; part++)
            {
                string dataPath = Path.Combine(directory, "data." + PartNames[part]);
                if (!File.Exists(dataPath))
                {
                    throw new FileNotFoundException("WordNet data file not found.", dataPath);
                }

                loaded.DataPaths[part] = dataPath;
                loaded.Index[part] = ReadIndex(Path.Combine(directory, "index." + PartNames[part]));
                loaded.Exceptions[part] = ReadExceptions(Path.Combine(directory, PartNames[part] + ".exc"));
            }

            database = loaded;
        }

        public float GetWordSimilarity(string first, string second)
        {
            Database db = database;
            if (db == null || string.IsNullOrWhiteSpace(first) || string.IsNullOrWhiteSpace(second))
            {
                return 0;
            }

            first = Normalize(first);
            second = Normalize(second);
            string key = string.CompareOrdinal(first, second) <= 0 ? first + "\n" + second : second + "\n" + first;
            if (db.Similarities.TryGetValue(key, out float cached))
            {
                return cached;
            }

            float similarity = ComputeSimilarity(db, first, second);
            Remember(db.Similarities, key, similarity);
            return similarity;
        }

        private static float ComputeSimilarity(Database db, string first, string second)
        {
            HashSet<long> firstSynsets = GetSynsets(db, first);
            HashSet<long> secondSynsets = GetSynsets(db, second);
            if (firstSynsets.Count == 0 || secondSynsets.Count == 0)
            {
                return 0;
            }

            if (firstSynsets.Overlaps(secondSynsets))
            {
                return 1f;
            }

            HashSet<long> firstNeighbours = GetNeighbours(db, firstSynsets);
            HashSet<long> secondNeighbours = GetNeighbours(db, secondSynsets);
            if (firstNeighbours.Overlaps(secondSynsets) || secondNeighbours.Overlaps(firstSynsets))
            {
                return 1f / 2;
            }

            if (firstNeighbours.Overlaps(secondNeighbours))
            {
                return 1f / 3;
            }

            return 0;
        }

        private static string Normalize(string word)
        {
            return word.Trim().ToLowerInvariant().Replace(' ', '_');
        }

        // Synset keys of every part of speech for the word's base forms.
        private static HashSet<long> GetSynsets(Database db, string word)
        {
            if (db.Synsets.TryGetValue(word, out HashSet<long> synsets))
            {
                return synsets;
            }

            synsets = new HashSet<long>();
            for (int part = 0; part < PartNames.Length; part++)
            {
                foreach (string form in GetBaseForms(db, part, word))
                {
                    foreach (long offset in db.Index[part][form])
                    {
                        synsets.Add(SynsetKey(part, offset));
                    }
                }
            }

            Remember(db.Synsets, word, synsets);
            return synsets;
        }

        // The word itself, its forms from the exception list and its forms by suffix rules, where the index has them.
        private static IEnumerable<string> GetBaseForms(Database db, int part, string word)
        {
            var candidates = new List<string> { word };
            if (db.Exceptions[part].TryGetValue(word, out string[] bases))
            {
                candidates.AddRange(bases);
            }

            string[] rules = SuffixRules[part];
            for (int i = 0; i < rules.Length; i += 2)
            {
                if (word.Length > rules[i].Length && word.EndsWith(rules[i], StringComparison.Ordinal))
                {
                    candidates.Add(word.Substring(0, word.Length - rules[i].Length) + rules[i + 1]);
                }
            }

            return candidates.Distinct().Where(db.Index[part].ContainsKey);
        }

        private static HashSet<long> GetNeighbours(Database db, IEnumerable<long> synsets)
        {
            var neighbours = new HashSet<long>();
            foreach (long synset in synsets)
            {
                if (!db.Neighbours.TryGetValue(synset, out long[] found))
                {
                    found = ReadNeighbours(db, synset);
                    Remember(db.Neighbours, synset, found);
                }

                neighbours.UnionWith(found);
            }

            return neighbours;
        }

        // Reads the synset's line from its data file and returns its hypernyms, hyponyms and "similar to" synsets.
        private static long[] ReadNeighbours(Database db, long synset)
        {
            int part = (int)(synset % 4);
            long offset = synset / 4;
            string line;
            using (var stream = new FileStream(db.DataPaths[part], FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                stream.Seek(offset, SeekOrigin.Begin);
                using (var reader = new StreamReader(stream, Encoding.Latin1))
                {
                    line = reader.ReadLine();
                }
            }

            // offset lex_filenum ss_type w_cnt (word lex_id)... p_cnt (symbol offset pos source/target)... [frames] | gloss
            string[] fields = (line ?? string.Empty).Split(' ');
            if (fields.Length < 4 || !long.TryParse(fields[0], NumberStyles.None, CultureInfo.InvariantCulture, out long found) || found != offset)
            {
                throw new InvalidDataException("No synset at offset " + offset + " in " + db.DataPaths[part] + ".");
            }

            int wordCount = int.Parse(fields[3], NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            int position = 4 + wordCount * 2;
            int pointerCount = int.Parse(fields[position], CultureInfo.InvariantCulture);
            var neighbours = new List<long>();
            for (int i = 0; i < pointerCount; i++)
            {
                int p = position + 1 + i * 4;
                string symbol = fields[p];
                if (symbol == "@" || symbol == "@i" || symbol == "~" || symbol == "~i" || symbol == "&")
                {
                    neighbours.Add(SynsetKey(PartOf(fields[p + 2][0]), long.Parse(fields[p + 1], CultureInfo.InvariantCulture)));
                }
            }

            return neighbours.ToArray();
        }

        // n: noun, v: verb, a and s (adjective satellite): adjective, r: adverb.
        private static int PartOf(char pos)
        {
            return pos == 'n' ? 0 : pos == 'v' ? 1 : pos == 'r' ? 3 : 2;
        }

        private static long SynsetKey(int part, long offset)
        {
            return offset * 4 + part;
        }

        // index lines: lemma pos synset_cnt p_cnt [ptr_symbol...] sense_cnt tagsense_cnt synset_offset...
        private static Dictionary<string, long[]> ReadIndex(string path)
        {
            var index = new Dictionary<string, long[]>(StringComparer.Ordinal);
            foreach (string line in File.ReadLines(path, Encoding.Latin1))
            {
                if (line.Length == 0 || line[0] == ' ')
                {
                    continue;
                }

                string[] fields = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                int synsetCount = int.Parse(fields[2], CultureInfo.InvariantCulture);
                int first = 4 + int.Parse(fields[3], CultureInfo.InvariantCulture) + 2;
                var offsets = new long[synsetCount];
                for (int i = 0; i < synsetCount; i++)
                {
                    offsets[i] = long.Parse(fields[first + i], CultureInfo.InvariantCulture);
                }

                index[fields[0]] = offsets;
            }

            return index;
        }

        // exception lines: inflected_form base_form...
        private static Dictionary<string, string[]> ReadExceptions(string path)
        {
            var exceptions = new Dictionary<string, string[]>(StringComparer.Ordinal);
            if (!File.Exists(path))
            {
                return exceptions;
            }

            foreach (string line in File.ReadLines(path, Encoding.Latin1))
            {
                string[] fields = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (fields.Length > 1)
                {
                    exceptions[fields[0]] = fields.Skip(1).ToArray();
                }
            }

            return exceptions;
        }

        private static void Remember<TKey, TValue>(ConcurrentDictionary<TKey, TValue> cache, TKey key, TValue value)
        {
            if (cache.Count >= CacheLimit)
            {
                cache.Clear();
            }

            cache[key] = value;
        }

        private sealed class Database
        {
            public readonly string[] DataPaths = new string[4];
            public readonly Dictionary<string, long[]>[] Index = new Dictionary<string, long[]>[4];
            public readonly Dictionary<string, string[]>[] Exceptions = new Dictionary<string, string[]>[4];
            public readonly ConcurrentDictionary<string, HashSet<long>> Synsets = new ConcurrentDictionary<string, HashSet<long>>(StringComparer.Ordinal);
            public readonly ConcurrentDictionary<long, long[]> Neighbours = new ConcurrentDictionary<long, long[]>();
            public readonly ConcurrentDictionary<string, float> Similarities = new ConcurrentDictionary<string, float>(StringComparer.Ordinal);
        }
    }
}
