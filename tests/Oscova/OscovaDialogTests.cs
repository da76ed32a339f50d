/*
 * Drives the intent bot through two attributed dialogs. A pizza dialog uses a context, a prompt
 * and two fallbacks; a shop dialog uses an alias, quick replies, an action by ID, a delayed
 * response and two prompts. Train builds a bot with size and city recognizers, lets each test
 * adjust it, adds the dialogs and trains last. Say sends one message, invokes the result and joins
 * every response the user received during that call. Tests cover intent choice, context lifespan,
 * recognizers, composite entities, per-user state, configuration, JSON output, statistics, events
 * and the required order of training.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Melrono.Bot.Oscova;
using Melrono.Bot.Oscova.Attributes;
using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Exceptions;
using Melrono.Bot.Oscova.Interfaces;
using Xunit;

namespace Melrono.Tests.Oscova
{
    /// <summary>
    /// Expressions mark entity slots in braces, and responses insert an entity or setting value
    /// with $name, as the assertions below show.
    /// </summary>
    public class PizzaDialog : Dialog
    {
        [Expression("I want to order a pizza")]
        public void OrderPizza(Context context, Result result)
        {
            // Adds the ordering context that ChooseSize requires and that the first fallback is
            // tied to.
            context.Add("ordering");
            result.SendResponse("Which size would you like?");
        }

        /// <summary>
        /// Matches only while the user's context holds ordering; outside it, the same text falls to
        /// the general fallback.
        /// </summary>
        [Expression("make it {size}")]
        [Context("ordering")]
        public void ChooseSize(Context context, Result result) => result.SendResponse("A $size pizza it is.");

        /// <summary>
        /// The reply's $user.id is expected to become the user's ID, for example ann for the user
        /// created with that ID.
        /// </summary>
        [Expression("call me {sys.user_name}")]
        public void CallMe(Context context, Result result) => result.SendResponse("Hello $sys.user_name, you are $user.id.");

        /// <summary>
        /// When the message has no city, the reply is the prompt text, and the user's next message
        /// is read as the missing city.
        /// </summary>
        [Expression("please deliver the pizza to {city}")]
        [Prompt("city", "Which city?")]
        public void Deliver(Context context, Result result) => result.SendResponse("Delivering to $city.");

        /// <summary>
        /// Answers a miss while the ordering context is active; the plain fallback below answers
        /// the other misses.
        /// </summary>
        [Fallback(Context = "ordering")]
        public void NotASize(Context context, Result result) => result.SendResponse("Small or large?");

        [Fallback]
        public void Unknown(Context context, Result result) => result.SendResponse("Sorry?");
    }

    /// <summary>
    /// Intent names from this dialog start with shop. instead of the class name, as in shop.thanks
    /// and shop.Track.
    /// </summary>
    [Dialog(IntentAlias = "shop")]
    public class ShopDialog : Dialog
    {
        public ShopDialog()
        {
            // A quick reply answers an exact phrase with fixed text or a handler, without an
            // attributed method. Its intent is named after the phrase, for example shop.opening
            // hours.
            QuickReplies.Add("opening hours", "We open at nine.");
            QuickReplies.Add("who are you", (context, result) => result.SendResponse("I am $bot.name, talking to $user.id."));
        }

        /// <summary>
        /// The intent is renamed to thanks and dropped from results when its score is under 0.9.
        /// When it does run, it answers by invoking the action registered under welcome instead of
        /// replying itself.
        /// </summary>
        [Expression("thank you"), Intent(Name = "thanks", MinScore = 0.9)]
        public void Thanks(Context context, Result result) => result.Bot.Actions["welcome"].Invoke(context, result);

        [Action(ID = "welcome")]
        public void Welcome(Context context, Result result) => result.SendResponse("You are welcome.");

        [Expression("bake a {crust} pizza")]
        public void Bake(Context context, Result result)
        {
            result.SendResponse("Baking.");
            // This response is sent 300 ms later, so Say has already returned when it arrives; the
            // test waits for it through the event.
            result.SendResponse("Your pizza is ready.", TimeSpan.FromMilliseconds(300));
        }

        /// <summary>
        /// Prompts are asked in the listed order for whichever entity is missing, and an entity
        /// already given is kept.
        /// </summary>
        [Expression("send a {size} pizza to {city}")]
        [Prompt("size", "What size?"), Prompt("city", "Where to?")]
        public void Send(Context context, Result result) => result.SendResponse("A $size pizza goes to $city.");

        [Expression("track {order.id}")]
        public void Track(Context context, Result result) => result.SendResponse("Order $order.id is on its way.");
    }

    /// <summary>
    /// Messages are expected to yield ThinCrust for thin crust, and DeepDish for deep pan through
    /// its synonym.
    /// </summary>
    public enum Crust
    {
        ThinCrust,
        [Synonyms("deep pan")] DeepDish
    }

    public class OscovaDialogTests
    {
        /// <summary>
        /// Same as below, without extra training data.
        /// </summary>
        internal static OscovaBot Train(Action<OscovaBot> setUp, params Dialog[] dialogs) => Train(setUp, null, dialogs);

        internal static OscovaBot Train(Action<OscovaBot> setUp, System.Xml.Linq.XDocument trainingData, params Dialog[] dialogs)
        {
            var bot = new OscovaBot();
            // Only the recognizers the dialogs need are loaded;
            // SettingEntitiesLoadWithAllRecognizers turns this off.
            bot.Configuration.RequiredRecognizersOnly = true;
            // These word-list recognizers are shared by every test. setUp runs after them, so a
            // test can add more recognizers or change configuration before training.
            bot.CreateRecognizer("size", new[] { "small", "large" });
            bot.CreateRecognizer("city", new[] { "Paris", "London" });
            setUp?.Invoke(bot);
            foreach (var dialog in dialogs)
            {
                bot.Dialogs.Add(dialog);
            }
            // Training must come after every recognizer and dialog is in place. Evaluating before
            // it throws, and so does a second call, as TrainingGuardsItsOrder checks.
            bot.Trainer.StartTraining(trainingData);
            return bot;
        }

        internal static string Say(OscovaBot bot, string message, BotUser user = null)
        {
            user = user ?? bot.MainUser;
            var said = new List<string>();
            // Only responses raised while this handler is attached are collected, so a delayed
            // response is not part of the returned text.
            EventHandler<Melrono.Bot.Oscova.Events.ResponseReceivedEventArgs> handler = (s, e) => said.Add(e.Response.Text);
            user.ResponseReceived += handler;
            // Evaluate only ranks intents; Invoke runs the chosen one, which is what sends the
            // responses.
            bot.Evaluate(user.CreateRequest(message)).Invoke();
            user.ResponseReceived -= handler;
            // Several responses are joined with single spaces; no response gives an empty string.
            return string.Join(" ", said);
        }

        [Fact]
        public void ConversationPicksIntentsByContextPromptsAndFallsBack()
        {
            var bot = Train(null, new PizzaDialog());

            // The exact expression scores 1, and the other intents are still listed, highest score
            // first.
            var ordered = bot.Evaluate("I want to order a pizza");
            Assert.Equal("PizzaDialog.OrderPizza", ordered.SuggestedIntent.Name);
            Assert.Equal(1, ordered.SuggestedIntent.Score);
            Assert.Equal(ordered.Intents.OrderByDescending(i => i.Score).Select(i => i.Name), ordered.Intents.Select(i => i.Name));
            Assert.True(ordered.Intents.Count > 1);

            // Without the ordering context, make it large cannot reach ChooseSize and gets the
            // general fallback.
            Assert.Equal("Sorry?", Say(bot, "make it large"));
            Assert.Equal("Which size would you like?", Say(bot, "I want to order a pizza"));
            // Evaluate alone does not run the intent, so the context is used by the explicit
            // Invoke call that follows.
            var size = bot.Evaluate("make it large");
            Assert.Equal("PizzaDialog.ChooseSize", size.SuggestedIntent.Name);
            Assert.Equal("large", size.Entities.OfType("size").Value);
            size.Invoke();
            // Blue is not a size, so the first miss inside the ordering context gets the context
            // fallback, and the second gets the general one.
            Assert.Equal("Small or large?", Say(bot, "make it blue"));
            Assert.Equal("Sorry?", Say(bot, "make it blue"));
            // The city is missing: the prompt is the reply, and the bare next message fills the
            // slot.
            Assert.Equal("Which city?", Say(bot, "please deliver the pizza"));
            Assert.Equal("Delivering to Paris.", Say(bot, "Paris"));
            Assert.Equal("Delivering to London.", Say(bot, "please deliver the pizza to London"));
        }
    

        [Fact]
        public void ResponsesReachTheUserNowLaterAndInHistory()
        {
            var bot = Train(b => b.CreateRecognizer<Crust>("crust"), new ShopDialog());
            var later = new ManualResetEventSlim();
            // The delayed response comes after Say has returned, so its own handler signals it
            // through the event.
            bot.MainUser.ResponseReceived += (s, e) => { if (e.Response.Text == "Your pizza is ready.") later.Set(); };

            Assert.Equal("Baking.", Say(bot, "bake a thin crust pizza"));
            // History lists the newest first, so First() changes to the delayed reply once that
            // reply is stored.
            Assert.Equal("Baking.", bot.MainUser.Responses.First().Text);
            Assert.Equal("bake a thin crust pizza", bot.MainUser.Requests.First().Text);
            // Waits up to five seconds for the 300 ms delayed response instead of sleeping a fixed
            // time.
            Assert.True(later.Wait(TimeSpan.FromSeconds(5)));
            Assert.True(SpinWait.SpinUntil(() => bot.MainUser.Responses.First().Text == "Your pizza is ready.", TimeSpan.FromSeconds(5)));
        }

        [Fact]
        public void ActionsByIdAndQuickRepliesAnswer()
        {
            var bot = Train(null, new ShopDialog());
            // The bot setting read by $bot.name in the who are you quick reply.
            bot.Settings.Add("name", () => "Pizzabot");

            Assert.True(bot.Actions.Contains("welcome"));
            Assert.Equal("You are welcome.", Say(bot, "thank you"));
            // Quick-reply intent names combine the dialog alias with the phrase.
            Assert.Equal("shop.opening hours", bot.Evaluate("opening hours").SuggestedIntent.Name);
            Assert.Equal("We open at nine.", Say(bot, "opening hours"));
            Assert.Equal($"I am Pizzabot, talking to {bot.MainUser.ID}.", Say(bot, "who are you"));
            Assert.Throws<InvalidOperationException>(() => new PizzaDialog().QuickReplies.Add("hi", "hello"));
        }

        [Fact]
        public void CustomRecognizersFindEntitiesByRegexExtractorAndEnum()
        {
            var bot = Train(b =>
            {
                // Regex recognizer: an order ID is A followed by exactly three digits, as a whole
                // word.
                b.CreateRecognizer("order.id", new Regex(@"\bA\d{3}\b"));
                b.CreateRecognizer<Crust>("crust");
                // Function recognizer: gives a cheese entity with its position in the normalised
                // text, or an empty collection when cheese is absent.
                b.CreateRecognizer("topping", request => request.NormalizedText.Contains("cheese")
                    ? new EntityCollection { new Entity("topping", "cheese") { Index = request.NormalizedText.IndexOf("cheese") } } : new EntityCollection());
            }, new ShopDialog());

            var result = bot.Evaluate("track A123 with cheese on deep pan");
            Assert.Equal("shop.Track", result.SuggestedIntent.Name);
            Assert.Equal("A123", result.Entities.OfType("order.id").Value);
            Assert.Equal("cheese", result.Entities.OfType("topping").Value);
            Assert.Equal("deep pan", result.Entities.OfType("crust").Value);
            Assert.Equal("Order A123 is on its way.", Say(bot, "track A123"));
            Assert.Equal("Baking.", Say(bot, "bake a thin crust pizza"));
            // int is not an enum, so the generic recognizer is expected to reject it with
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => bot.CreateRecognizer<int>("number"));
        }
    

        [Fact]
        public void CompositeTypeJoinsItsChildren()
        {
            var bot = Train(b =>
            {
                b.CreateRecognizer<Crust>("crust");
                // The children must lie close together: large and thin crust joins into one pizza
                // entity, but with three words between them no pizza entity is found.
                b.CreateCompositeType("pizza", new[] { "size", "crust" }, 1);
            }, new ShopDialog());

            var pizza = (ICompositeEntity)bot.Evaluate("a large and thin crust please").Entities.OfType("pizza");
            Assert.Equal("large and thin crust", pizza.Value);
            Assert.Equal(new[] { "size", "crust" }, pizza.Children.Select(c => c.Type));
            Assert.Null(bot.Evaluate("a large pizza with a thin crust").Entities.OfType("pizza"));
        }

        [Fact]
        public void UsersHaveTheirOwnContextSettingsAndHistory()
        {
            // Each user keeps only the last two requests and the last two responses.
            var bot = Train(b => b.Configuration.UserHistoryLimit = 2, new PizzaDialog());
            var added = new List<string>();
            bot.Users.UserAdded += (s, e) => added.Add(e.User.ID);
            // Creating a user raises UserAdded once, and asking again for the same ID returns the
            // existing user without raising it.
            var ann = bot.CreateUser("ann");
            ann.Settings.Add("name", () => "Ann");

            Assert.Equal(new[] { "ann" }, added);
            Assert.Same(ann, bot.CreateUser("ann"));
            Assert.Equal("Which size would you like?", Say(bot, "I want to order a pizza", ann));
            // The main user never entered the ordering context, so the same message falls back for
            // it; context belongs to each user.
            Assert.Equal("Sorry?", Say(bot, "make it large"));
            Assert.Equal("A large pizza it is.", Say(bot, "make it large", ann));
            Assert.Equal("Delivering to Paris.", Say(bot, "please deliver the pizza to Paris", ann));
            Assert.Equal("Hello Ann, you are ann.", Say(bot, "call me Ann", ann));
            // This user sent four messages, but only the newest two remain, newest first.
            Assert.Equal(new[] { "call me Ann", "please deliver the pizza to Paris" }, ann.Requests.Select(r => r.Text));
            Assert.Equal(new[] { "Hello Ann, you are ann.", "Delivering to Paris." }, ann.Responses.Select(r => r.Text));
            Assert.False(ann.IsMain);
        }

        [Fact]
        public void SettingEntitiesLoadWithAllRecognizers()
        {
            var bot = Train(b => b.Configuration.RequiredRecognizersOnly = false, new PizzaDialog());
            bot.CreateUser("ann").Settings.Add("name", () => "Ann");
            Assert.Equal("Hello Ann, you are ann.", Say(bot, "call me Ann", bot.Users["ann"]));
        }

        [Fact]
        public void ConfigurationChangesNamesCountsAndResponses()
        {
            var bot = Train(b =>
            {
                // With full names off and the provider upper-casing, PizzaDialog.Deliver becomes
                // DELIVER.
                b.Configuration.UseFullIntentName = false;
                b.Configuration.IntentNameProvider = name => name.ToUpperInvariant();
                // Only one intent is kept in each result.
                b.Configuration.MaxIntentCount = 1;
                // Responses keep $city unreplaced, and no requests or responses are stored in the
                // user's history.
                b.Configuration.ReplaceResponseVariable = false;
                b.Configuration.StoreUserHistory = false;
            }, new PizzaDialog());

            var result = bot.Evaluate("please deliver the pizza to Paris");
            Assert.Equal("DELIVER", result.SuggestedIntent.Name);
            Assert.Single(result.Intents);
            result.Invoke();
            Assert.Equal("Delivering to $city.", Say(bot, "please deliver the pizza to Paris"));
            Assert.Empty(bot.MainUser.Requests);
            Assert.Empty(bot.MainUser.Responses);
        }

        [Fact]
        public void ResultSerializesToJson()
        {
            var bot = Train(null, new PizzaDialog());
            // Serialize returns JSON text, which is parsed here to check field names and values.
            var json = Newtonsoft.Json.Linq.JObject.Parse(bot.Evaluate("please deliver the pizza to Paris").Serialize());

            Assert.Equal("please deliver the pizza to Paris", (string)json["Query"]);
            Assert.Equal("PizzaDialog.Deliver", (string)json["Intents"][0]["Name"]);
            Assert.Equal("please deliver the pizza to Paris", (string)json["Intents"][0]["Interpretation"]);
            Assert.Equal("city", (string)json["Entities"][0]["Type"]);
            Assert.Equal("Paris", (string)json["Entities"][0]["Value"]);
            // An intent waiting for a missing entity carries its prompt text in PromptMessage.
            Assert.Equal("Which city?", (string)Newtonsoft.Json.Linq.JObject.Parse(bot.Evaluate("please deliver the pizza").Serialize())["Intents"][0]["PromptMessage"]);
        }

        [Fact]
        public void StatsCountAndEventsFire()
        {
            var events = new List<string>();
            var bot = Train(b =>
            {
                b.TrainingStarted += (s, e) => events.Add("started");
                b.TrainingFinished += (s, e) => events.Add("finished " + e.Serialize().Root.Name);
                b.InvokingIntent += (s, e) => events.Add("invoking " + e.Intent.Name + " of " + e.Dialog.DialogName);
                b.Recognizers.EntityRecognized += (s, e) => events.Add("recognized " + e.Entity.Value);
                b.Recognizers.EntitiesExtracted += (s, e) => events.Add("extracted " + e.Entities.Count);
            }, new PizzaDialog());

            Say(bot, "please deliver the pizza to Paris");
            Say(bot, "hello there");
            // Expected order: the training events, then for each message entity recognition, the
            // extraction count and the intent invocation. The fallback message extracts no
            // entities.
            Assert.Equal(new[] { "started", "finished TrainingData", "recognized Paris", "extracted 1", "invoking PizzaDialog.Deliver of PizzaDialog", "extracted 0", "invoking PizzaDialog.Unknown of PizzaDialog" }, events);
            Assert.Equal(2, bot.Stats.EvaluationCount);
            // Eight words over the two messages: six in the first and two in the second.
            Assert.Equal(8, bot.Stats.WordCount);
            Assert.Equal(1, bot.Stats.DialogCount);
            Assert.Equal(7, bot.Stats.IntentCount);
            Assert.True(bot.Stats.ProcessingTime > TimeSpan.Zero);
            Assert.True(bot.Stats.TokenizationTime > TimeSpan.Zero);
        }
    

        [Theory]
        [InlineData(1)]
        [InlineData(3)]
        public void ContextLastsItsLifespanInEvaluations(int lifespan)
        {
            // The context lasts for the configured number of evaluations after it is added; after
            // that, the same message gets the general fallback.
            var bot = Train(b => b.Configuration.ContextLifespan = lifespan, new PizzaDialog());
            Say(bot, "I want to order a pizza");
            for (int i = 0; i < lifespan; i++)
            {
                Assert.Equal("A large pizza it is.", Say(bot, "make it large"));
            }
            Assert.Equal("Sorry?", Say(bot, "make it large"));
        }

        [Fact]
        public void PromptsAskInTurnAndKeepWhatWasSaid()
        {
            var bot = Train(null, new ShopDialog());

            // Missing both entities asks for size first, then city. A given size skips its prompt,
            // and a complete message needs no prompt.
            Assert.Equal("What size?", Say(bot, "send a pizza"));
            Assert.Equal("Where to?", Say(bot, "large"));
            Assert.Equal("A large pizza goes to London.", Say(bot, "London"));
            Assert.Equal("Where to?", Say(bot, "send a small pizza"));
            Assert.Equal("A small pizza goes to Paris.", Say(bot, "Paris"));
            Assert.Equal("A large pizza goes to Paris.", Say(bot, "send a large pizza to Paris"));
        }

        [Fact]
        public void IntentBelowItsMinScoreIsDropped()
        {
            var bot = Train(null, new ShopDialog());

            // The exact phrase reaches the minimum score and keeps the thanks intent.
            Assert.Equal("shop.thanks", bot.Evaluate("thank you").SuggestedIntent.Name);
            var result = bot.Evaluate("thank you very much");
            Assert.DoesNotContain(result.Intents, i => i.Name == "shop.thanks");
            // The extra words keep the score under 0.9, so the welcome action is not reached.
            Assert.NotEqual("You are welcome.", Say(bot, "thank you very much"));
        }

        [Fact]
        public void SearchForIntentsFindsOnlyIntentsThatMatchTheQuery()
        {
            var bot = Train(null, new PizzaDialog());
            // SearchForIntents is non-public, so it is reached through reflection. It is expected
            // to give an IntentResult for a partial match and null when nothing matches.
            var search = typeof(EvaluationResult).GetMethod("SearchForIntents", BindingFlags.Instance | BindingFlags.NonPublic);

            Assert.Equal("PizzaDialog.Deliver", ((IntentResult)search.Invoke(bot.Evaluate("please deliver"), null)).Name);
            Assert.Null(search.Invoke(bot.Evaluate("hello there"), null));
        }

        [Fact]
        public void TrainingGuardsItsOrder()
        {
            var bot = new OscovaBot();
            bot.Configuration.RequiredRecognizersOnly = true;
            // Evaluating before training throws.
            Assert.Throws<InvalidOperationException>(() => bot.Evaluate("hello"));
            bot.Trainer.StartTraining();
            Assert.Throws<InvalidOperationException>(() => bot.Trainer.StartTraining());
            // Trained with no dialogs, the bot sends nothing, so Say returns an empty string.
            Assert.Equal("", Say(bot, "hello"));
            // Two dialogs of the same class give clashing intent names, which throw unless
            // CheckIntentNames is turned off, as on the next line.
            Assert.Throws<NameConflictException>(() => Train(null, new PizzaDialog(), new PizzaDialog()));
            Train(b => b.Configuration.CheckIntentNames = false, new PizzaDialog(), new PizzaDialog());
        }
    }
}
