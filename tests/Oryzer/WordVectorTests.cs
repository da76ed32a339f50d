/*
 * Exercises the word-vector vocabulary on five three-dimensional words. It covers loading text
 * with or without a count header, and saving and reloading in text and binary. It also covers
 * number format under a comma-decimal culture, rejecting bad binary headers, nearest-word and
 * analogy search, cosine similarity, extracting words with their neighbours, and generating
 * vectors. The Load and Save helpers go through memory streams, so no files are touched.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Melrono.Oryzer.TextRepresentation;
using Xunit;

namespace Melrono.Tests.Oryzer
{
    public class WordVectorTests
    {
        /// <summary>
        /// Each line is a word followed by its components. King and queen differ from man and woman
        /// mainly in the first component, and apple is the only word with a negative component.
        /// </summary>
        private const string Words = "king 0.9 0.8 0.1\nqueen 0.9 0.1 0.8\nman 0.1 0.9 0.1\nwoman 0.1 0.1 0.9\napple -0.5 0.2 0.1\n";

        private static VectorVocabulary Load(string text, VectorDataFormat format = VectorDataFormat.Text)
        {
            return Load(Encoding.UTF8.GetBytes(text), format);
        }

        private static VectorVocabulary Load(byte[] data, VectorDataFormat format)
        {
            var vocabulary = new VectorVocabulary();
            vocabulary.Load(new MemoryStream(data), format);
            return vocabulary;
        }

        private static byte[] Save(VectorVocabulary vocabulary, VectorDataFormat format)
        {
            var stream = new MemoryStream();
            vocabulary.Save(stream, format);
            return stream.ToArray();
        }

        /// <summary>
        /// The cases are: a header of count and dimension, the same header with a trailing space,
        /// no header at all, and a trailing space after a vector's last number. All must load the
        /// same way.
        /// </summary>
        [Theory]
        [InlineData("5 3\n" + Words)]
        [InlineData("5 3 \n" + Words)]
        [InlineData(Words)]
        [InlineData("king 0.9 0.8 0.1 \nqueen 0.9 0.1 0.8\n")]
        public void LoadsTextWithOrWithoutHeader(string text)
        {
            var vocabulary = Load(text);

            Assert.True(vocabulary.IsLoaded);
            Assert.Equal(3, vocabulary.Dimension);
            // Lookup ignores case: the stored word king is found as KING.
            Assert.Equal(new[] { 0.9f, 0.8f, 0.1f }, vocabulary["KING"].Data);
        }

        [Fact]
        public void LoadedHandlerSeesTheVocabularyLoaded()
        {
            var vocabulary = new VectorVocabulary();
            var loaded = false;
            // The handler reads IsLoaded itself, so the event must be raised only after the
            // vocabulary is marked loaded.
            vocabulary.Loaded += (s, e) => loaded = vocabulary.IsLoaded;
            vocabulary.Load(new MemoryStream(Encoding.UTF8.GetBytes(Words)), VectorDataFormat.Text);

            Assert.True(loaded);
        }

        [Theory]
        [InlineData(VectorDataFormat.Text)]
        [InlineData(VectorDataFormat.Binary)]
        public void SaveThenLoadGivesTheSameVectors(VectorDataFormat format)
        {
            var original = Load(Words);

            var copy = Load(Save(original, format), format);

            Assert.Equal(5, copy.Count);
            Assert.Equal(3, copy.Dimension);
            Assert.All(original, v => Assert.Equal(v.Data, copy[v.Word].Data));
        }

        [Fact]
        public void ReadsAndWritesNumbersTheSameUnderACommaDecimalCulture()
        {
            // Keeps the current culture so the finally block can restore it for other tests.
            var culture = CultureInfo.CurrentCulture;
            try
            {
                // German culture writes 0.9 as 0,9, so culture-dependent parsing or formatting
                // would fail or change the values here.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                var original = Load(Words);
                var copy = Load(Save(original, VectorDataFormat.Text), VectorDataFormat.Text);

                Assert.Equal(new[] { 0.9f, 0.1f, 0.8f }, copy["queen"].Data);
                // ToString must give the same word-then-numbers line form, with a dot as decimal
                // point.
                Assert.StartsWith("queen 0.9 0.1 0.8", copy["queen"].ToString());
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// The cases are a header with only one number, and a header whose first field is not a
        /// number; both must be rejected.
        /// </summary>
        [Theory]
        [InlineData("3\n")]
        [InlineData("three 3\nking ")]
        public void RejectsABinaryFileWithABadHeader(string header)
        {
            Assert.Throws<InvalidDataException>(() => Load(header, VectorDataFormat.Binary));
        }

        [Fact]
        public void NearestWordsKeepTheTopHitButNotTheQueryItself()
        {
            var vocabulary = Load(Words);

            // Cosine with king: man is about 0.745 (0.82 over the square root of 1.46 times 0.83)
            // and queen about 0.664. Woman is about 0.236 and apple is negative. King itself is
            // left out, so the top two are man, then queen.
            var nearKing = vocabulary.GetNearest("king", 2).Select(c => c.WordVector.Word).ToList();
            // The query is a wordless vector holding a copy of apple's numbers, so apple is not
            // excluded and comes back with similarity 1.
            var outside = vocabulary.GetNearest(new WordVector((float[])vocabulary["apple"].Data.Clone()), 1).Single();

            Assert.Equal(new[] { "man", "queen" }, nearKing);
            Assert.Equal("apple", outside.WordVector.Word);
            Assert.Equal(1f, outside.Similarity, 5);
            // An unknown query word gives an empty list rather than an error.
            Assert.Empty(vocabulary.GetNearest("unknown", 2));
        }

        [Fact]
        public void AnalogyFindsTheFourthWord()
        {
            var vocabulary = Load(Words);

            // King minus man plus woman is (0.9, 0, 0.9), which lies nearest to queen at (0.9,
            // 0.1, 0.8).
            Assert.Equal("queen", vocabulary.Analogy("man", "king", "woman", 1).Single().WordVector.Word);
            Assert.Empty(vocabulary.Analogy("man", "king", "unknown", 1));
        }

        [Fact]
        public void SimilarityOfSentencesAndWordsIsCosineAndLeavesVectorsAsTheyWere()
        {
            var vocabulary = Load(Words);

            // Word order, letter case and the unknown word make no difference: both sides come
            // down to king and man, so the similarity is 1.
            Assert.Equal(1.0, vocabulary.GetSimilarity(new[] { "king", "man" }, new[] { "MAN", "king", "unknown" }), 5);
            Assert.True(vocabulary.GetSimilarity(new[] { "king" }, new[] { "apple" }) < 0);
            // A side with no known word gives 0.
            Assert.Equal(0.0, vocabulary.GetSimilarity(new[] { "unknown" }, new[] { "king" }));
            // King's stored vector must be unchanged after the sentence comparisons, so combining
            // must not alter stored vectors in place.
            Assert.Equal(new[] { 0.9f, 0.8f, 0.1f }, vocabulary["king"].Data);
            // King and queen have equal squared lengths of 1.46, so their cosine is the dot
            // product 0.97 over 1.46.
            Assert.Equal(0.97 / (0.81 + 0.64 + 0.01), vocabulary.GetSimilarity("king", "queen"), 5);
        }

        [Fact]
        public void ExtractSelfAndRelativeTakesKnownWordsAndTheirNearest()
        {
            var vocabulary = Load(Words);

            // Woman is known and its nearest word is queen, at a cosine of about 0.745. The
            // unknown word contributes nothing.
            var extract = vocabulary.ExtractSelfAndRelative(new[] { "woman", "unknown" }, 1);

            Assert.Equal(new[] { "queen", "woman" }, extract.Select(v => v.Word).OrderBy(w => w));
        }

        [Fact]
        public void GeneratedVectorsStayWithinTheLoadedRange()
        {
            // The only loaded values are 0.2, 0.5 and 0.9, so every generated component must lie
            // between 0.2 and 0.9.
            var vocabulary = Load("rising 0.2 0.5 0.9\n");

            var generated = vocabulary.Generate("new").Data;

            Assert.Equal(3, generated.Length);
            Assert.All(generated, v => Assert.InRange(v, 0.2f, 0.9f));
            // Generating for a known word returns the stored vector object itself, not a new one.
            Assert.Same(vocabulary["rising"], vocabulary.Generate("rising"));
        }
    }
}
