/*
 * Checks that a bot's training data can be saved and loaded again. A bot trained from saved data
 * must answer a fixed conversation the same way as the bot that produced the data. Training data
 * with a changed Version attribute must be refused, and a second StartTraining must throw. A
 * classifier built from expanded intent samples must survive a trip through the training data with
 * identical probabilities. Word vectors and WordNet must let near words and synonyms reach an
 * intent. Train, imported statically from OscovaDialogTests, builds each bot from an optional
 * setup callback, optional training data and dialogs.
 */
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Melrono.Bot.Oscova;
using Melrono.Bot.Oscova.Attributes;
using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Exceptions;
using Melrono.Oryzer.Convolution;
using Melrono.Oryzer.TextRepresentation;
using Xunit;
using static Melrono.Tests.Oscova.OscovaDialogTests;

namespace Melrono.Tests.Oscova
{
    /// <summary>
    /// Two single-expression intents, named by the tests as "WordDialog.Greet" and
    /// "WordDialog.NeedCar". They give the vector and WordNet tests a known word ("hello", "car")
    /// to compare near words against.
    /// </summary>
    public class WordDialog : Dialog
    {
        [Expression("hello")]
        public void Greet(Context context, Result result) => result.SendResponse("Hi!");

        [Expression("I need the car")]
        public void NeedCar(Context context, Result result) => result.SendResponse("Which car?");
    }

    public class OscovaTrainingDataTests
    {
        /// <summary>
        /// A fixed conversation, replayed in this order against each bot, so both bots see the same
        /// sequence of messages.
        /// </summary>
        private static readonly string[] Messages = { "I want to order a pizza", "make it large", "please deliver the pizza", "Paris", "blah" };

        /// <summary>
        /// Turns a whole run into one comparable string. Each message's intents become "name=score"
        /// pairs joined by ", ", and the messages are joined by "; ". Any difference in an intent
        /// name or score for any message makes two replays unequal.
        /// </summary>
        private static string Replay(OscovaBot bot) => string.Join("; ", Messages.Select(m =>
        {
            var result = bot.Evaluate(m);
            // The result is invoked as well as evaluated, so each message is fully handled before
            // the next one is evaluated.
            result.Invoke();
            return string.Join(", ", result.Intents.Select(i => i.Name + "=" + i.Score));
        }));

        [Fact]
        public void SavedTrainingDataLoadsIntoAFreshBotThatAnswersTheSame()
        {
            // The first argument of Train is the setup callback; WordVectorsMatchANearWord passes
            // a lambda there, and here it is null.
            var trained = Train(null, new PizzaDialog());
            var data = trained.Trainer.GetTrainingData();

            // The second bot is built from the first bot's training data, not from its own
            // training, so equal replays show the data alone reproduces the answers.
            Assert.Equal(Replay(trained), Replay(Train(null, data, new PizzaDialog())));
        }

        [Fact]
        public void TrainingDataRefusesOtherVersionsAndASecondTraining()
        {
            var bot = new OscovaBot();
            bot.Configuration.RequiredRecognizersOnly = true;
            bot.Dialogs.Add(new PizzaDialog());
            // The bot is never trained explicitly before this call.
            var data = bot.Trainer.GetTrainingData();

            // Fetching the data twice must give identical XML.
            Assert.Equal(data.ToString(), bot.Trainer.GetTrainingData().ToString());
            // StartTraining is expected to throw once the data has been produced, so the earlier
            // fetch counts as the bot's one training.
            Assert.Throws<System.InvalidOperationException>(() => bot.Trainer.StartTraining());
            // Only the root's Version attribute changes, so the UnsupportedVersionException below
            // comes from the version check alone.
            data.Root.SetAttributeValue("Version", "1.0");
            Assert.Throws<UnsupportedVersionException>(() => Train(null, data, new PizzaDialog()));
        }

        [Fact]
        public void ExpandedSamplesTrainAClassifierThatTravelsInTheTrainingData()
        {
            var bot = Train(null, new PizzaDialog());
            var classifier = new AutoClassifier();
            // ExpandContexts is static (invoked with a null target) and takes an intent and one of
            // its expressions, returning Samples.
            var expand = typeof(OscovaBot).Assembly.GetType("Melrono.Bot.Oscova.Internal.ContextExpander").GetMethod("ExpandContexts");
            // Intents is a non-public instance property of DialogCollection, read through
            // reflection.
            foreach (var intent in (IEnumerable)typeof(DialogCollection).GetProperty("Intents", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(bot.Dialogs))
            {
                foreach (var expression in (IEnumerable)intent.GetType().GetProperty("Expressions").GetValue(intent))
                {
                    foreach (Sample sample in (IEnumerable)expand.Invoke(null, new[] { intent, expression }))
                    {
                        classifier.AddTrainingSample(sample);
                    }
                }
            }
            classifier.Train();
            // A hand-built token list labelled as ChooseSize. Deliver reuses the same tokens under
            // another label, so the two probabilities differ only by label.
            var chooseSize = new Sample("PizzaDialog.ChooseSize", new[] { "make", "it", "___bsize", "ordering" });
            var deliver = new Sample("PizzaDialog.Deliver", chooseSize.Tokens);
            Assert.True(classifier.GetProbability(chooseSize) > 0.5);

            var data = bot.Trainer.GetTrainingData();
            // The bot's own AutoClassifier element is swapped for the one trained here.
            data.Root.Element("AutoClassifier").ReplaceWith(classifier.Save());
            // A fresh bot trained from that data re-emits its training data, and the classifier is
            // loaded back from that output.
            var reloaded = AutoClassifier.Load(Train(null, data, new PizzaDialog()).Trainer.GetTrainingData().Root.Element("AutoClassifier"));
            Assert.Equal(classifier.GetProbability(chooseSize), reloaded.GetProbability(chooseSize));
            Assert.Equal(classifier.GetProbability(deliver), reloaded.GetProbability(deliver));
        }

        [Fact]
        public void WordVectorsMatchANearWord()
        {
            var plain = Train(null, new WordDialog());
            // Three words with three components each. "hello" (1, 0.1, 0) and "hi" (0.9, 0.2, 0)
            // point almost the same way, with cosine ≈ 0.92 / (1.005 × 0.922) ≈ 0.99, while "car"
            // (0, 0.1, 1) points elsewhere.
            var withVectors = Train(b => b.Language.WordVectors.Load(
                new MemoryStream(Encoding.UTF8.GetBytes("hello 1 0.1 0\nhi 0.9 0.2 0\ncar 0 0.1 1\n")), VectorDataFormat.Text), new WordDialog());

            // Without vectors, "hi" must not reach Greet; this is the baseline for the next
            // assertion.
            Assert.NotEqual("WordDialog.Greet", plain.Evaluate("hi").SuggestedIntent.Name);
            var result = withVectors.Evaluate("hi");
            Assert.Equal("WordDialog.Greet", result.SuggestedIntent.Name);
            // The match through a near word must score inside this fixed band.
            Assert.InRange(result.SuggestedIntent.Score, 0.45, 0.5);
        }

        [Fact]
        public void WordNetMatchesASynonym()
        {
            var plain = Train(null, new WordDialog());
            var withWordNet = Train(b => b.Language.WordNet.Load("Data/wordnet"), new WordDialog());
            double Score(OscovaBot bot, string message) => bot.Evaluate(message).SuggestedIntent.Score;

            // With WordNet, a synonym scores exactly as high as the expression's own word.
            Assert.Equal(Score(withWordNet, "I need the car"), Score(withWordNet, "I need the automobile"));
            // Without WordNet, the same synonym scores below the exact word.
            Assert.True(Score(plain, "I need the automobile") < Score(plain, "I need the car"));
            // A word that is not a synonym still scores lower, even with WordNet loaded.
            Assert.True(Score(withWordNet, "I need the banana") < Score(withWordNet, "I need the car"));
        }
    }
}
