/*
 * Holds word vectors in a case-insensitive table, reads and writes them as text or binary, and
 * raises Loading, LoadProgress and Loaded around each load. A load parses a header of entry count
 * and dimension, adds entries one at a time through Add, and reports progress at a period derived
 * from that count. Queries read the same table: unknown words can get a random vector, token lists
 * are averaged into sentence vectors, and nearest-neighbour, analogy and similarity calls use
 * WordVector's cosine routines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Melrono.Log;
using Melrono.Utilities;

namespace Melrono.Oryzer.TextRepresentation
{
    public class VectorVocabulary: IEnumerable<WordVector>
    {
        /// <summary>
        /// OrdinalIgnoreCase keys make "Apple" and "apple" one entry, so a later Add replaces the
        /// earlier vector.
        /// </summary>
        private readonly Dictionary<string, WordVector> _wordVectorTable;
        /// <summary>
        /// Smallest and largest components parsed by AddVector; Generate passes them to
        /// Utility.Random.NextDouble as its range.
        /// </summary>
        private float _upperBound;
        private float _lowerBound;

        public VectorVocabulary()
        {
            Logger = new Logger();
            _wordVectorTable = new Dictionary<string, WordVector>(StringComparer.OrdinalIgnoreCase);
            _lowerBound = -1;
            _upperBound = 1;
            Dimension = 0;
            // Target number of progress events for a load with a header; the header's entry count
            // divided by this gives the reporting period.
            ProgressReportInterval = 400;
            IsLoaded = false;
        }

        /// <summary>
        /// A repeated word keeps the last vector given; Dimension comes from whichever entry the
        /// dictionary enumerates first and stays 0 for empty input.
        /// </summary>
        public VectorVocabulary(IEnumerable<WordVector> wordVectors):this()
        {
            foreach (var vector in wordVectors)
            {
                _wordVectorTable[vector.Word] = vector;
            }

            if (_wordVectorTable.Count != 0)
            {
                Dimension = _wordVectorTable.First().Value.Data.Length;
            }
        }

        public bool IsLoaded { get; private set; }
        public event EventHandler Loading;
        public event EventHandler<LoadProgressEventArgs> LoadProgress;
        public event EventHandler Loaded;
        public Logger Logger { get; }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        public IEnumerator<WordVector> GetEnumerator()
        {
            return _wordVectorTable.Values.GetEnumerator();
        }

        public long Count => _wordVectorTable.Count;
        /// <summary>
        /// Generate, GetSentenceVector and AddVector size their arrays from this value, not from
        /// the stored vectors.
        /// </summary>
        public int Dimension { get; set; }

        /// <summary>
        /// The reader that LoadText or LoadBinary wraps around the FileStream disposes it.
        /// </summary>
        public void Load(string filePath, VectorDataFormat format)
        {
            Load(new FileStream(filePath, FileMode.Open, FileAccess.Read),format);
        }

        /// <summary>
        /// FileMode.Create truncates an existing file; the writer in Save(Stream, ...) disposes the
        /// stream.
        /// </summary>
        public void Save(string filePath,VectorDataFormat format)
        {
            Save(new FileStream(filePath, FileMode.Create, FileAccess.Write),format);
        }

        public void Save(Stream stream, VectorDataFormat format)
        {
            // Fills in a dimension that is still 0 after vectors were added without a load, so the
            // header does not say 0.
            if (Dimension == 0 && _wordVectorTable.Count > 0)
            {
                Dimension = _wordVectorTable.Values.First().Data.Length;
            }
            switch (format)
            {
                case VectorDataFormat.Text:

                    // Header line "count dimension", then one WordVector.ToString line per entry,
                    // e.g. "cat 0.1 -0.2 0.3" for dimension 3.
                    using (var writer = new StreamWriter(stream, Encoding.UTF8))
                    {
                        writer.WriteLine($"{Count} {Dimension}");
                        foreach (var wordVector in this)
                        {
                            writer.WriteLine(wordVector.ToString());
                        }
                    }
                    break;
                case VectorDataFormat.Binary:

                    using (var writer = new BinaryWriter(stream))
                    {
                        // GetBytes adds no byte-order mark, so the file begins with the header
                        // digits that LoadBinary scans byte by byte.
                        var utf8Encoding = new UTF8Encoding(false, true);
                        writer.Write(utf8Encoding.GetBytes($"{_wordVectorTable.Count} {Dimension}\n"));

                        foreach (var wordVector in this)
                        {
                            // Each entry is the word's UTF-8 bytes, one space byte (BinaryWriter
                            // encodes ' ' as one UTF-8 byte), then the floats at 4 bytes each,
                            // e.g. 1200 bytes for 300 values; no newline follows.
                            writer.Write(utf8Encoding.GetBytes(wordVector.Word));
                            writer.Write(' ');
                            foreach (var value in wordVector.Data)
                            {
                                writer.Write(value);
                            }
                        }
                    }

                    break;
            }
        }

        public int ProgressReportInterval { get; }

        /// <summary>
        /// Entries are added to any already stored, and every format other than Text is read as
        /// binary. If the loader throws, IsLoaded stays unchanged and Loaded is not raised; an
        /// empty text stream still counts as loaded.
        /// </summary>
        public void Load(Stream stream, VectorDataFormat format)
        {
            Loading?.Invoke(this, EventArgs.Empty);
            switch (format)
            {
                case VectorDataFormat.Text:
                    LoadText(stream);
                    break;
                default:
                    LoadBinary(stream);
                    break;
            }
            IsLoaded = true;
            Loaded?.Invoke(this, EventArgs.Empty);
        }


        /// <summary>
        /// The header is read byte by byte up to '\n', then entries are read until ReadByte throws
        /// EndOfStreamException, which is the loop's normal exit.
        /// </summary>
        private void LoadBinary(Stream stream)
        {
            using (var reader = new BinaryReader(stream))
            {
                var stopwatch = Stopwatch.StartNew();

                var headerBytes = new List<byte>();

                while (true)
                {
                    // This read is outside the entry loop's catch, so a stream with no '\n' ends
                    // the method with EndOfStreamException.
                    var headerByte = reader.ReadByte();
                    if (headerByte == '\n')
                    {
                        break;
                    }
                    headerBytes.Add(headerByte);
                }

                // Split on single spaces, the header must give exactly two integers, e.g. "71291
                // 300"; anything else raises InvalidDataException.
                var headerParts = Encoding.UTF8.GetString(headerBytes.ToArray(), 0, headerBytes.Count)
                    .Split(' ');

                if (headerParts.Length != 2)
                {
                    throw new InvalidDataException("Binary vector file does not contain vocabulary and dimension information.");
                }

                var progressReportPeriod = 0;
                if (int.TryParse(headerParts[0], out var wordsCount) && int.TryParse(headerParts[1], out var dimension))
                {
                    Dimension = dimension;
                    // E.g. 100000 entries / 400 gives an event every 250 entries; Math.Max keeps
                    // the period at least 1 so the modulo below never divides by zero.
                    progressReportPeriod = Math.Max(1, wordsCount / ProgressReportInterval);
                }
                else
                {
                    throw new InvalidDataException("Binary vector file does not contain vocabulary and dimension information.");
                }
                while (true)
                {
                    try
                    {
                        var wordBytes = new List<byte>();

                        var vectorByteCount = Dimension * sizeof(float);

                        while (true)
                        {
                            var readByte = reader.ReadByte();

                            // A '\n' before any word byte is skipped, so both newline-separated
                            // entries and the separator-free entries Save writes parse.
                            if (wordBytes.Count == 0)
                            {
                                if (readByte == '\n')
                                {
                                    continue;
                                }
                            }
                            if (readByte == ' ')
                            {
                                break;
                            }
                            wordBytes.Add(readByte);
                        }

                        string word = Encoding.UTF8.GetString(wordBytes.ToArray(), 0, wordBytes.Count);

                        var vectorBytes = reader.ReadBytes(vectorByteCount);

                        // ReadBytes returns fewer bytes at the end of the stream instead of
                        // throwing, so a short vector is caught here.
                        if (vectorBytes.Length < vectorByteCount)
                        {
                            throw new InvalidDataException("Vector entry is truncated");
                        }

                        var vector = new float[Dimension];

                        // Copies raw bytes into floats in memory order; BinaryWriter writes
                        // little-endian floats, so the two agree on little-endian machines.
                        Buffer.BlockCopy(vectorBytes, 0, vector, 0, vectorByteCount);

                        Add(new WordVector(word, vector));

                        // Same as Count % period == 0; a repeated word leaves Count unchanged, so
                        // it can raise a second event at the same count.
                        if (_wordVectorTable.Count % progressReportPeriod < 1)
                        {
                            // Progress is a percentage of the header count, e.g. 250 of 100000
                            // gives 0.25.
                            var args = new LoadProgressEventArgs(_wordVectorTable.Count, _wordVectorTable.Count / stopwatch.Elapsed.TotalSeconds, ((double)_wordVectorTable.Count / wordsCount) * 100);
                            LoadProgress?.Invoke(this, args);
                        }
                    }
                    catch (EndOfStreamException)
                    {
                        break;
                    }
                }
                // The closing event always reports 100, even when the count is not a multiple of
                // the period.
                LoadProgress?.Invoke(this, new LoadProgressEventArgs(_wordVectorTable.Count, _wordVectorTable.Count / stopwatch.Elapsed.TotalSeconds, 100));
                Logger.Info<VectorVocabulary>($"Loaded vector data in {stopwatch.Elapsed.TotalMilliseconds} Milliseconds");
            }
        }

        /// <summary>
        /// The first line is either a "count dimension" header or already the first entry. With a
        /// header, progress is a percentage of the count; without one, the dimension is the first
        /// line's value count and events carry NaN progress.
        /// </summary>
        private void LoadText(Stream stream)
        {
            using (var reader = new StreamReader(stream))
            {
                var stopwatch = Stopwatch.StartNew();

                var firstLine = reader.ReadLine();

                if (firstLine == null)
                {
                    // An empty stream adds nothing and raises no progress event.
                    return;
                }

                var parts = firstLine.Split(new[] { " " }, StringSplitOptions.RemoveEmptyEntries);

                var progressReportPeriod = 0;
                var dimensionProvided = false;
                int wordsCount = 0;
                if (parts.Length == 2 && int.TryParse(parts[0], out wordsCount) && int.TryParse(parts[1], out var dimension))
                {
                    Dimension = dimension;
                    progressReportPeriod = Math.Max(1, wordsCount / ProgressReportInterval);
                    dimensionProvided = true;
                }

                if (!dimensionProvided)
                {
                    Logger.Info<VectorVocabulary>("Vocabulary count and dimension info not provided. Progress detail will be unavailable.");
                }

                // The bounds start inverted so the first parsed value sets both; only this text
                // path updates them, so after a binary load Generate keeps the earlier bounds.
                _upperBound = -1;
                _lowerBound = 1;

                if (dimensionProvided)
                {
                    while (!reader.EndOfStream)
                    {
                        var line = reader.ReadLine();

                        if (!string.IsNullOrWhiteSpace(line))
                        {
                            var lineParts = line.Split(new[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                            AddVector(lineParts);
                            if (_wordVectorTable.Count % progressReportPeriod < 1)
                            {
                                var args = new LoadProgressEventArgs(_wordVectorTable.Count, _wordVectorTable.Count / stopwatch.Elapsed.TotalSeconds, ((double)_wordVectorTable.Count/wordsCount)*100);
                                LoadProgress?.Invoke(this, args);
                            }
                        }
                    }
                }
                else
                {
                    // The headerless first line is itself an entry, e.g. "cat 0.1 0.2 0.3" gives
                    // Dimension 3, so it is added before the loop.
                    Dimension = parts.Length - 1;
                    AddVector(parts);

                    while (!reader.EndOfStream)
                    {
                        var line = reader.ReadLine();
                        if (!string.IsNullOrWhiteSpace(line))
                        {
                            var lineParts = line.Split(new[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                            AddVector(lineParts);
                            // With no total known, an event is raised every 1000 stored entries.
                            if (_wordVectorTable.Count % 1000 == 0)
                            {
                                var args = new LoadProgressEventArgs(_wordVectorTable.Count, _wordVectorTable.Count / stopwatch.Elapsed.TotalSeconds, double.NaN);
                                LoadProgress?.Invoke(this, args);
                            }
                        }
                    }
                }

                LoadProgress?.Invoke(this, new LoadProgressEventArgs(_wordVectorTable.Count, _wordVectorTable.Count / stopwatch.Elapsed.TotalSeconds, 100));
                Logger.Info<VectorVocabulary>($"Loaded vector data in {stopwatch.Elapsed.TotalMilliseconds} Milliseconds");
            }
        }

        /// <summary>
        /// Parses each token after the word with invariant culture, so "0.5" reads the same under
        /// any locale, into slot i - 1 of a Dimension-long array while widening the bounds. A line
        /// with fewer values leaves trailing zeros; a non-numeric token makes float.Parse throw
        /// FormatException.
        /// </summary>
        private void AddVector(string[] wordParts)
        {
            var text = wordParts[0];
            var data = new float[Dimension];
            for (int i = 1; i < wordParts.Length; i++)
            {
                var value = float.Parse(wordParts[i], System.Globalization.CultureInfo.InvariantCulture);
                data[i - 1] = value;

                if (value > _upperBound)
                {
                    _upperBound = value;
                }
                if (value < _lowerBound)
                {
                    _lowerBound = value;
                }
            }

            Add(new WordVector(text, data));
        }
        public void Add(WordVector wordVector)
        {
            _wordVectorTable[wordVector.Word] = wordVector;
        }

        public void Add(string word, float[] vector)
        {
            Add(new WordVector(word, vector));
        }

        /// <summary>
        /// A stored vector is returned as is; for an unknown word each of the Dimension components
        /// comes from Utility.Random.NextDouble over the tracked bounds. The result is not stored,
        /// so two calls for the same unknown word give different vectors.
        /// </summary>
        public WordVector Generate(string word)
        {
            if (_wordVectorTable.TryGetValue(word, out WordVector vector))
            {
                return vector;
            }
            else
            {
                var data = new float[Dimension];
                for (int i = 0; i < Dimension; i++)
                {
                    data[i] = (float)Utility.Random.NextDouble(_lowerBound, _upperBound);
                }
                return new WordVector(word, data);
            }
        }

        public WordVector GetWordVector(string word)
        {
            // The dictionary indexer throws KeyNotFoundException for a missing word, unlike
            // TryGetWordVector and the Contains-guarded queries.
            return _wordVectorTable[word];
        }

        public bool TryGetWordVector(string word, out WordVector wordVector)
        {
            return _wordVectorTable.TryGetValue(word, out wordVector);
        }

        public WordVector this[string word] => GetWordVector(word);

        /// <summary>
        /// Averages unit-length copies of the known tokens' vectors, skipping unknown tokens and
        /// zero vectors. E.g. (3,4) becomes (0.6,0.8) and (0,2) becomes (0,1); the sum (0.6,1.8)
        /// divided by 2 gives (0.3,0.9). With no usable token the result is the zero vector.
        /// </summary>
        public WordVector GetSentenceVector(IEnumerable<string> tokens)
        {
            var sentenceVector = new WordVector(string.Empty, new float[Dimension]);
            int count = 0;

            foreach (string token in tokens)
            {
                if (_wordVectorTable.TryGetValue(token, out WordVector wordVector))
                {
                    float denominator = wordVector.Norm();
                    if (denominator != 0)
                    {
                        wordVector = new WordVector((float[])wordVector.Data.Clone());      //Leaves the stored vector as it is
                        wordVector.Multiply(1f / denominator);      //Divides each vector by its norm
                        // Add returns a new unnamed vector, so the accumulator is replaced on each
                        // token, not mutated.
                        sentenceVector = sentenceVector.Add(wordVector);
                        count++;
                    }
                }
            }
            if (count > 0)
            {
                // This in-place scaling touches only the accumulator, which Add created, never a
                // stored vector.
                sentenceVector.Multiply(1f / count);
            }

            return sentenceVector;
        }

        public bool Contains(string word)
        {
            return _wordVectorTable.ContainsKey(word);
        }

        /// <summary>
        /// The query object itself is excluded by reference, so a stored vector never lists itself.
        /// </summary>
        public IEnumerable<VectorComparison> GetNearest(WordVector wordVector, int maxCount)
        {
            return wordVector.GetCosineNearest(this, maxCount);
        }

        public IEnumerable<VectorComparison> GetNearest(string word, int count)
        {
            if (Contains(word))
            {
                return GetNearest(this[word], count);
            }
            else
            {
                // An unknown word gives an empty result instead of the KeyNotFoundException the
                // indexer would throw.
                return new VectorComparison[0];
            }
        }

        public IEnumerable<VectorComparison> Analogy(string firstWord, string secondWord, string thirdWord, int count)
        {
            if (Contains(firstWord) && Contains(secondWord) && Contains(thirdWord))
            {
                return Analogy(GetWordVector(firstWord), GetWordVector(secondWord), GetWordVector(thirdWord), count);
            }
            else
            {
                return new VectorComparison[0];
            }
        }

        /// <summary>
        /// Ranks every other vector against B - A + C, skipping the three inputs by reference; e.g.
        /// with A, B, C for "man", "king", "woman" the target is king - man + woman.
        /// </summary>
        public IEnumerable<VectorComparison> Analogy(WordVector wordA, WordVector wordB, WordVector wordC, int count)
        {
            return wordB.Subtract(wordA).Add(wordC).GetCosineNearest(this.Where(t => t != wordA && t != wordB && t != wordC), count);
        }

        /// <summary>
        /// Computes cosine similarity between two token sequences.
        /// </summary>
        public double GetSimilarity(IEnumerable<string> sourceTokens, IEnumerable<string> targetTokens)
        {
            // Unknown tokens are ignored; a side with no known token becomes a zero vector, and
            // its similarity is 0.
            return WordVector.GetCosineSimilarity(GetSentenceVector(sourceTokens), GetSentenceVector(targetTokens));
        }

        /// <summary>
        /// Computes cosine similarity between two words.
        /// </summary>
        public double GetSimilarity(string sourceWord, string targetWord)
        {
            return WordVector.GetCosineSimilarity(GetWordVector(sourceWord), GetWordVector(targetWord));
        }

        /// <summary>
        /// Finds the nearest "maxRelativeCount" elements
        /// matching each word in the given list of words and 
        /// returns a collection containing all extracted words and vectors.
        /// </summary>
        public VectorVocabulary ExtractSelfAndRelative(IEnumerable<string> wordList, int maxRelativeCount)
        {
            // Each known word is followed by its nearest neighbours; unknown words are logged and
            // skipped. Words shared by several inputs repeat in the list, and the new vocabulary's
            // constructor merges them.
            var wordVectors = new List<WordVector>();

            foreach (var word in wordList)
            {
                Logger.Info<VectorVocabulary>($"Finding relatives of \"{word}\"");
                if (!Contains(word))
                {
                    Logger.Warn<VectorVocabulary>($"Vector for the word \"{word}\" does not exist.");
                    continue;
                }

                var sourceWord = GetWordVector(word);
                var nearest = GetNearest(sourceWord, maxRelativeCount);

                wordVectors.Add(sourceWord);
                foreach (var neighbor in nearest)
                {
                    wordVectors.Add(neighbor.WordVector);
                }
            }

            // The result holds the same vector objects, not copies, so an in-place Multiply on one
            // shows in both vocabularies.
            return new VectorVocabulary(wordVectors);
        }
    }
}
