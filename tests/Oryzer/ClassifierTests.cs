/*
 * Trains the automatic classifier on four small classes of space-split phrases. It checks that
 * each embedding model ranks the right class first for phrases it never saw, and that
 * probabilities stay between 0 and 1 and sum to one. It also checks that results survive saving,
 * loading, retraining and parallel reads. The helpers build samples, fill a classifier from the
 * shared table without training it, and pick the class with the highest probability.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Melrono.Oryzer;
using Melrono.Oryzer.Convolution;
using Melrono.Oryzer.TextRepresentation;
using Xunit;

namespace Melrono.Tests.Oryzer
{
    public class ClassifierTests
    {
        /// <summary>
        /// Training phrases by class. Every word of the unseen phrases below appears somewhere
        /// here, so each test phrase is new only as a combination of words.
        /// </summary>
        private static readonly Dictionary<string, string[]> Expressions = new Dictionary<string, string[]>
        {
            ["greet"] = new[] { "hello there", "hi", "good morning", "hey there friend" },
            ["weather"] = new[] { "what is the weather today", "will it rain tomorrow", "is it sunny outside" },
            ["order"] = new[] { "order a pizza", "i want to order food", "get me a large pizza please" },
            ["bye"] = new[] { "goodbye", "see you later", "bye for now friend" }
        };

        /// <summary>
        /// Phrases absent from training, each paired with the class the trained model must rank
        /// first.
        /// </summary>
        private static readonly (string Text, string Class)[] Unseen =
        {
            ("hello friend", "greet"), ("weather tomorrow", "weather"), ("rain today", "weather"),
            ("a pizza please", "order"), ("see you", "bye"), ("goodbye for now", "bye")
        };

        private static Sample Sample(string className, string text)
        {
            // Tokens are the space-separated words with empties dropped, so a double space adds no
            // empty token.
            return new Sample(className, text.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>
        /// Adds every phrase of the table as a sample but does not train; callers call Train
        /// themselves. Vectors stay null unless given, as in every NIWR-only test here.
        /// </summary>
        private static AutoClassifier Trained(EmbedModel embedding, VectorVocabulary vectors = null)
        {
            var classifier = new AutoClassifier { Embedding = embedding, WordVectors = vectors };
            foreach (var pair in Expressions)
            {
                foreach (var text in pair.Value)
                {
                    classifier.AddTrainingSample(Sample(pair.Key, text));
                }
            }
            return classifier;
        }

        private static string Best(AutoClassifier classifier, string text)
        {
            // Scores the text against every known class and returns the most probable one;
            // OrderByDescending is stable, so ties keep enumeration order.
            return Expressions.Keys.OrderByDescending(c => classifier.GetProbability(Sample(c, text))).First();
        }

        private static VectorVocabulary RandomVectors()
        {
            // The fixed seed gives the same eight-component vectors on every run, each component
            // in [-0.5, 0.5), so the test is repeatable.
            var random = new Random(3);
            var words = Expressions.Values.SelectMany(e => e).SelectMany(t => t.Split(' ')).Distinct();
            return new VectorVocabulary(words.Select(w => new WordVector(w, Enumerable.Range(0, 8).Select(i => (float)random.NextDouble() - 0.5f).ToArray())));
        }

        [Theory]
        [InlineData(EmbedModel.NIWR)]
        [InlineData(EmbedModel.Word2Vec)]
        [InlineData(EmbedModel.External)]
        public void TrainingWithTheDefaultsRanksTheRightClassForUnseenTokens(EmbedModel embedding)
        {
            var classifier = Trained(embedding, RandomVectors());
            var reports = new List<TrainingResult>();
            // Collects every progress report; the last one raised must be the very object Train
            // returns.
            classifier.Training += (s, e) => reports.Add(e);

            var result = classifier.Train();

            Assert.True(result.Successful, result.ToString());
            // The final loss must be 0.01 or less, and the lowest loss seen can be no higher than
            // the final one.
            Assert.True(result.Loss <= 0.01 && result.LowestLoss <= result.Loss);
            Assert.Same(result, reports.Last());
            Assert.All(Unseen, u => Assert.Equal(u.Class, Best(classifier, u.Text)));
            // For any input, the probabilities over all four classes must add up to 1 within nine
            // decimal places.
            Assert.Equal(1.0, Expressions.Keys.Sum(c => classifier.GetProbability(Sample(c, "order weather"))), 9);
        }

        [Fact]
        public void ProbabilityIsZeroForAnUnknownClassOrAnUntrainedModel()
        {
            var classifier = Trained(EmbedModel.NIWR);

            // Before Train nothing has been learned, so even a known class gets 0.
            Assert.Equal(0, classifier.GetProbability(Sample("greet", "hello")));
            classifier.Train();
            Assert.Equal(0, classifier.GetProbability(Sample("unknown", "hello")));
            Assert.Equal(0, new AutoClassifier().GetProbability(Sample("greet", "hello")));
            // An empty classifier saved and loaded back still gives 0.
            Assert.Equal(0, AutoClassifier.Load(new AutoClassifier().Save()).GetProbability(Sample("greet", "hello")));
        }

        [Fact]
        public void ToleratesNoSamplesOneClassEmptyTokensAndDuplicates()
        {
            var empty = new AutoClassifier();
            // With no samples, Train reports failure instead of throwing.
            Assert.False(empty.Train().Successful);

            var single = new AutoClassifier();
            // A duplicate sample and an empty sample are added on purpose. With a single class,
            // the only possible probability is 1, even for a sample with no tokens.
            single.AddTrainingSample(Sample("only", "just this"));
            single.AddTrainingSample(Sample("only", "just this"));
            single.AddTrainingSample(new Sample("only", new string[0]));
            Assert.True(single.Train().Successful);
            Assert.Equal(1.0, single.GetProbability(new Sample { ClassName = "only" }), 9);

            var classifier = Trained(EmbedModel.NIWR);
            // An empty sample added to a class that has others must not break training or
            // prediction.
            classifier.AddTrainingSample(new Sample("greet", new string[0]));
            classifier.AddTrainingSample(Sample("greet", "hi"));
            classifier.Train();
            Assert.Equal("greet", Best(classifier, "hi"));
            Assert.InRange(classifier.GetProbability(new Sample { ClassName = "bye" }), 0, 1);
        }

        [Fact]
        public void SavedThenLoadedOrRetrainedModelGivesTheSameProbabilities()
        {
            var classifier = Trained(EmbedModel.NIWR);
            // Both runs use the same non-default learning rate, so the retrained model must match
            // the first one exactly; training is expected to be deterministic.
            classifier.LearningRate = 0.02;
            classifier.Train();
            var again = Trained(EmbedModel.NIWR);
            again.LearningRate = 0.02;
            again.Train();

            // The round trip goes through XML text, not just the element, so the saved form must
            // survive being written to a string and parsed.
            var loaded = AutoClassifier.Load(XElement.Parse(classifier.Save().ToString()));

            Assert.Equal(EmbedModel.NIWR, loaded.Embedding);
            Assert.Equal(0.02, loaded.LearningRate);
            // Every unseen phrase is paired with every class: 6 phrases times 4 classes gives 24
            // samples.
            var samples = Unseen.SelectMany(u => Expressions.Keys.Select(c => Sample(c, u.Text))).ToList();
            var expected = samples.Select(classifier.GetProbability).ToList();
            Assert.Equal(expected, samples.Select(loaded.GetProbability));
            Assert.Equal(expected, samples.Select(again.GetProbability));
            var parallel = new double[samples.Count];
            // Reading probabilities from many threads at once must give exactly the sequential
            // values.
            Parallel.For(0, samples.Count, i => parallel[i] = loaded.GetProbability(samples[i]));
            Assert.Equal(expected, parallel);
        }
    }
}
