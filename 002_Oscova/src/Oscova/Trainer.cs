/*
 * Drives the training of an OscovaBot: it turns the bot's dialogs into intents and expressions,
 * builds a vocabulary from expression words, loads the entity recognizers those expressions need,
 * gives each required entity type a word vector, and trains the classifier in Deep processing
 * mode. StartTraining goes through Train, which may first take a classifier from a serialized
 * model, then runs BuildDialogs, EnsureDefaultDialog, Load, BakeRecognizers and TrainClassifier in
 * that order, because each step reads what the one before it filled in. GetTrainingData serializes
 * the classifier and builds it first if that has not been done. The HasBuilt, HasLoaded and
 * HasTrained flags carry state between these calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Melrono.Bot.Oscova.Attributes;
using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Events;
using Melrono.Bot.Oscova.Exceptions;
using Melrono.Bot.Oscova.Interfaces;
using Melrono.Bot.Oscova.Internal;
using Melrono.Bot.Oscova.Recognizers;
using Melrono.Bot.Oscova.Utilities;
using Melrono.Oryzer.Convolution;
using Melrono.Oryzer.TextRepresentation;

namespace Melrono.Bot.Oscova
{
    /// <summary>
    /// Represents the `Oscova` training mechanism.
    /// </summary>
    public class Trainer
    {
        #region Private properties

        private readonly OscovaBot _oscova;
        /// <summary>
        /// Set by GetTrainingData after serializing; a later Train call then reports it through
        /// TrainerMessages.TrainingDataAlreadyBuilt.
        /// </summary>
        private bool _hasBuilt;
        /// <summary>
        /// True once Train has taken a classifier from a supplied model; TrainClassifier then skips
        /// training so the loaded weights are kept.
        /// </summary>
        private bool _hasLoaded;
        /// <summary>
        /// Set at the very end of Train, after the Finished event has been raised.
        /// </summary>
        private bool _hasTrained;

        /// <summary>
        /// Synthetic entity ids ("___b" plus entity type) that Load gave a randomly generated
        /// vector because no real word vector was found.
        /// </summary>
        private readonly HashSet<string> _knownWords;
        /// <summary>
        /// Synthetic entity ids whose vector Load copied from an existing word, such as an entry
        /// value or an example.
        /// </summary>
        private readonly HashSet<string> _requiredWords;

        /// <summary>
        /// Both sets ignore case, so "___bColor" and "___bcolor" count as one entry.
        /// </summary>
        internal Trainer(OscovaBot oscova)
        {
            _oscova = oscova;
            _knownWords = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase);
            _requiredWords = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase);
        }

        private OscovaBot Oscova => _oscova;

        private bool HasBuilt
        {
            get { return _hasBuilt; }
            set
            {
                _hasBuilt = value;
            }
        }

        private bool HasLoaded
        {
            get { return _hasLoaded; }
            set
            {
                _hasLoaded = value;
            }
        }

        internal bool HasTrained
        {
            get { return _hasTrained; }
            set { _hasTrained = value; }
        }

        internal HashSet<string> KnownWords => _knownWords;

        internal HashSet<string> RequiredWords => _requiredWords;

        #endregion

        /// <summary>
        /// Serializes the training data of the bot to be stored.
        /// </summary>
        /// <returns>The training data to save to an external storage.</returns>
        public XDocument GetTrainingData()
        {
            // Only a warning: serialization goes ahead in Standard mode as well.
            if (Oscova.Configuration.ProcessingMode == ProcessingMode.Standard)
            {
                OscovaBot.Logger.Warn($"The selected processing mode ({ Oscova.Configuration.ProcessingMode }) is not compatible with machine learning. This mode was designed to produce repeatable results. Enabling machine learning will have no effect.");
            }

            // A trained or built bot already holds its dialogs and classifier; otherwise build and train them now.
            if (!HasBuilt && !HasTrained)
            {
                // Unlike Train, this path skips EnsureDefaultDialog and BakeRecognizers.
                this.BuildDialogs();
                Load();
                TrainClassifier();
            }

            TrainingData trainingData = new TrainingData();
            trainingData.Classifier = Oscova.Classifier;
            // Marking the bot as built makes any later Train call report through
            // TrainerMessages.TrainingDataAlreadyBuilt.
            HasBuilt = true;
            return trainingData.Serialize();
        }

        private void Train(XDocument trainedModel)
        {
            if (trainedModel != null)
            {
                // Any version other than LatestVersion is rejected, whether it is older or newer.
                TrainingData trainingData = TrainingData.Deserialize(trainedModel);
                if (trainingData.Version != TrainingData.LatestVersion)
                {
                    throw new UnsupportedVersionException($"A model trained with `Oscova` v{trainingData.Version} is not compatible with v{ TrainingData.LatestVersion}. Please consult Oscova documentations to see how you should update your model.");
                }
                // A model without a classifier only logs a warning; training then goes on as
                // though no model had been passed.
                if (trainingData.Classifier != null)
                {
                    Oscova.Classifier = trainingData.Classifier;
                    HasLoaded = true;
                }
                else
                {
                    OscovaBot.Logger.Warn($"The specified training data is invalid or corrupted. Oscova will proceed to the usual training procedure.");
                }
            }

            if (HasBuilt)
            {
                TrainerMessages.TrainingDataAlreadyBuilt();
            }
            if (HasTrained)
            {
                TrainerMessages.AlreadyTrained();
            }

            // Applied even when a classifier was loaded, so a loaded model still uses the
            // configured MaxLoss.
            Oscova.Classifier.MaxDelta = Oscova.Configuration.MachineLearning.MaxLoss;

            OscovaBot.Logger.Info($"Invoking OnCompute method on each context and attribute...");
            Oscova.OnTrainingChanged(TrainingStatus.Started, EventArgs.Empty);

            OscovaBot.Logger.Info($"Tokenizing... ");
            // Order matters: Load reads RequiredEntityTypes from the expressions built here, and
            // BakeRecognizers works on the recognizers that Load registers.
            BuildDialogs();
            // Runs after BuildDialogs so that HasInputHandlers reflects every registered dialog.
            EnsureDefaultDialog();
            Load();
            BakeRecognizers();
            TrainClassifier();

            OscovaBot.Logger.Info($"Training finished.");
            TrainingFinishedEventArgs arguments = new TrainingFinishedEventArgs(new Internal.TrainingData()
            {
                Classifier = Oscova.Classifier,
            });
            Oscova.OnTrainingChanged(TrainingStatus.Finished, arguments);
            // If any earlier step throws, this flag stays false.
            HasTrained = true;
        }

        #region Training Methods 

        /// <summary>
        /// Start training regularly without a pre - trained model.
        /// 
        /// This will take a few seconds to several minutes depending
        /// on the complexity of your dialog structure and
        /// terms you have to recognize.
        /// </summary>
        public void StartTraining()
        {
            Train(null);
        }

        /// <summary>
        /// Pass a pre-trained model to Oscova.
        /// If the model is incompatible with Oscova, `UnsupportedVersionException` will be thrown.
        /// 
        /// If you have previously saved the training model
        /// use this method to load training model from Xml Document.
        /// </summary>
        /// <param name="trainedModel">Trained model.</param>
        public void StartTraining(XDocument trainedModel)
        {
            Train(trainedModel);
        }
        #endregion

        /// <summary>
        /// Builds every dialog, then counts expression words into the language vocabulary, moves
        /// fallback expressions to the back of the expression collection, and can reject duplicate
        /// intent names.
        /// </summary>
        private void BuildDialogs()
        {
            foreach (var dialog in Oscova.Dialogs)
            {
                this.BuildDialog(dialog);
            }

            var vocabulary = Oscova.Language.Vocabulary;
            foreach (var expression in Oscova.Dialogs.Expressions)
            {
                foreach (var token in expression.Tokens.Where(t => t.Type == ExpressTokenType.Word))
                {
                    WordInfo wordInfo;
                    // A word already known has its Count raised; a new word starts with the count
                    // that WordInfo's constructor sets. For example, "hello" used in three
                    // expressions is added once and then incremented twice.
                    if (vocabulary.Contains(token.Value))
                    {
                        wordInfo = vocabulary[token.Value];
                        wordInfo.Count++;
                    }
                    else
                    {
                        wordInfo = new WordInfo(token.Value);
                        vocabulary.Add(wordInfo);
                    }
                    wordInfo.IsPartOfExpression = true;
                }
            }

            var processedContextual = new HashSet<ExpressionInfo>();
            var processedDefaults = new HashSet<ExpressionInfo>();

            foreach (var n in Oscova.Dialogs.Expressions)
            {
                var intent = n.IntentInfo;
                // Each context named by a regular intent is registered as a fallback tag, so
                // fallbacks can be scoped to contexts that are actually used.
                if (intent.Type != IntentType.DefaultFallback && intent.Type != IntentType.ContextualFallback)
                {
                    foreach (string context in intent.Contexts.Select(c => c.Name))
                    {
                        Oscova.ScoreEngine.Fallbacks.AddTag(context);
                    }
                }
                if (intent.Type == IntentType.ContextualFallback)
                {
                    processedContextual.Add(n);
                }
                if (intent.Type == IntentType.DefaultFallback)
                {
                    processedDefaults.Add(n);
                }
            }
            // Removing and then re-adding puts fallback expressions after all other expressions,
            // contextual ones ahead of default ones, assuming the collection's Add appends to the
            // end.
            foreach (var n in processedContextual)
            {
                Oscova.Dialogs.Expressions.Remove(n);
            }
            foreach (var n in processedDefaults)
            {
                Oscova.Dialogs.Expressions.Remove(n);
            }
            foreach (var n in processedContextual)
            {
                Oscova.Dialogs.Expressions.Add(n);
            }
            foreach (var n in processedDefaults)
            {
                Oscova.Dialogs.Expressions.Add(n);
            }

            // Names are compared without regard to case, so "Greet" and "greet" raise
            // NameConflictException.
            if (Oscova.Configuration.CheckIntentNames)
            {
                HashSet<string> knownNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (var n in Oscova.Dialogs.Intents)
                {
                    if (knownNames.Contains(n.Name))
                    {
                        throw new NameConflictException($"Two intents are using the same name \"{ n.Name }\". Intent names must be unique, otherwise Oscova cannot guarantee a bug-free experience.");
                    }
                    else
                    {
                        knownNames.Add(n.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Registers a dialog's intents from three sources: attributed public methods,
        /// Conversations and QuickReplies. In Deep mode it then feeds the expanded expressions of
        /// those intents to the classifier as training samples.
        /// </summary>
        private void BuildDialog(Dialog dialog)
        {
            OscovaBot.Logger.Info<Trainer>($"Building dialog: { dialog.DialogName }");

            // Initializes each expression against the bot and records the intent in three places:
            // the global expression list, the global intent list and the dialog's own Intents.
            void InitializeIntent(IntentInfo intent)
            {
                foreach (var e in intent.Expressions)
                {
                    e.Initialize(this.Oscova);
                    this.Oscova.Dialogs.Expressions.Add(e);
                }
                if (intent.Type == IntentType.ContextualFallback)
                {
                    this.Oscova.ScoreEngine.Fallbacks.Add(intent);
                }
                this.Oscova.Dialogs.Intents.Add(intent);
                OscovaBot.Logger.Info<Trainer>($"Intent added: { intent.Name }");
                dialog.Intents.Add(intent);
            }
            // Every prompt becomes an intent of its own. Prompt intents are not passed back
            // through this function, so their prompts are not expanded.
            void InitializeIntentActions(IntentInfo intent)
            {
                if (intent.Prompts.Count > 0)
                {
                    OscovaBot.Logger.Info($"Creating prompt intents for: { intent.Name }");
                }
                foreach (var p in intent.Prompts)
                {
                    var promptIntent = new IntentInfo(this.Oscova, IntentHandler.FromPrompt(dialog, intent, p));
                    InitializeIntent(promptIntent);
                }
            }

            // GetRuntimeMethods also returns non-public and inherited methods, and the next line
            // filters them down to public ones. A method with an Action attribute wins over one
            // with a Fallback attribute, which wins over one with only Expression attributes.
            foreach (var method in dialog.GetType().GetRuntimeMethods())
            {
                if (!method.IsPublic) continue;

                //Default Intent
                var expressions = method.GetCustomAttributes<ExpressionAttribute>();
                var actionAttribute = method.GetCustomAttribute<ActionAttribute>();
                var fallbackAttribute = method.GetCustomAttribute<FallbackAttribute>();

                // An action method is stored as an IntentAction and never becomes an intent, even
                // if it also carries expressions.
                if (actionAttribute != null)
                {
                    var action = new IntentAction(dialog, method);
                    action.ID = actionAttribute.ID;
                    this.Oscova.Actions.Add(action);
                }
                else
                if (fallbackAttribute != null)
                {
                    //Fallback handler for the current context
                    var intent = new IntentInfo(this.Oscova, IntentHandler.FromMethod(dialog, method));

                    // Fallback intents are initialized without any prompt intents.
                    InitializeIntent(intent);
                }
                else
                if (expressions.Any())
                {
                    var intent = new IntentInfo(this.Oscova, IntentHandler.FromMethod(dialog, method));

                    InitializeIntent(intent);
                    InitializeIntentActions(intent);
                }
            }
            //Do the same thing but for intent based conversations.
            foreach (var conversation in dialog.Conversations)
            {
                // Conversation intents get both expressions and prompt intents, the same as
                // expression methods.
                var intent = new IntentInfo(this.Oscova, conversation);
                InitializeIntent(intent);
                InitializeIntentActions(intent);
            }
            //Do the same thing but for quick replies.
            foreach (var quickReply in dialog.QuickReplies)
            {
                // Quick-reply intents get no prompt intents.
                var intent = new IntentInfo(this.Oscova, IntentHandler.FromQuickReply(this.Oscova, dialog, quickReply));
                InitializeIntent(intent);
            }

            //Expand the contexts
            if (this.Oscova.Configuration.ProcessingMode != ProcessingMode.Deep) return;

            // dialog.Intents at this point also includes the prompt and quick-reply intents added
            // above. Default fallbacks and intents whose CanMachineLearn is false produce no
            // samples.
            foreach (var intent in dialog.Intents)
            {
                if (
                    intent.Type != IntentType.DefaultFallback &&
                    intent.CanMachineLearn
                    )
                {
                    foreach (var expression in intent.Expressions)
                    {
                        // One expression can expand into several samples, and each of them is
                        // added to the classifier.
                        var processedExpressions = ContextExpander.ExpandContexts(intent, expression);
                        OscovaBot.Logger.Info<Trainer>($"Machine learning expression: {expression.Value}");
                        foreach (var expr in processedExpressions)
                        {
                            this.Oscova.Classifier.AddTrainingSample(expr);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Bakes every recognizer that supports baking, then marks vocabulary words that also
        /// appear in entity entries.
        /// </summary>
        private void BakeRecognizers()
        {
            foreach (var recognizer in Oscova.Recognizers)
            {
                (recognizer as IBakableRecognizer)?.Bake();
                var entityRecognizer = recognizer as EntityRecognizer;
                if (entityRecognizer != null)
                {
                    foreach (var entityEntry in entityRecognizer.Entries)
                    {
                        // Tokens missing from the vocabulary are skipped, so only words already
                        // seen in expressions are flagged as entity data.
                        foreach (var word in this.Oscova.Language.Tokenizer.Tokenize(entityEntry.Value))
                        {
                            if (Oscova.Language.Vocabulary.Contains(word))
                            {
                                Oscova.Language.Vocabulary[word].IsEntityDataSet = true;

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds and builds DefaultDialog when no dialog handles input. It is built through
        /// BuildDialog alone, so the vocabulary counting and fallback reordering in BuildDialogs do
        /// not include it.
        /// </summary>
        private void EnsureDefaultDialog()
        {
            if (!Oscova.Dialogs.HasInputHandlers)
            {
                OscovaBot.Logger.Info($"Dialog [{ nameof(DefaultDialog) }] has been automatically added.");
                var defaultDialog = new DefaultDialog();
                Oscova.Dialogs.Add(defaultDialog);
                BuildDialog(defaultDialog);
            }
        }

        /// <summary>
        /// Loads recognizers for the entity types the expressions require, then sets the
        /// classifier's embedding. With word vectors loaded, each required entity type also gets a
        /// vector of its own.
        /// </summary>
        private void Load()
        {
            // Gathered without regard to case, so an entity type named in several expressions is
            // handled once.
            HashSet<string> requiredEntities = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var i in Oscova.Dialogs.Expressions)
            {
                foreach (var entity in i.RequiredEntityTypes)
                {
                    requiredEntities.Add(entity);
                }
            }
            // In this branch only recognizers that some expression requires are loaded.
            if (Oscova.Configuration.RequiredRecognizersOnly)
            {
                OscovaBot.Logger.Info($"EnsureRecognizers is set to false. Loading recognizer(s) required for loaded expressions...");
                foreach (var r in requiredEntities)
                {
                    OscovaBot.Logger.Info($"Loading from type: { r }");
                    Oscova.Recognizers.LoadType(r);
                }
            }
            else
            {
                OscovaBot.Logger.Info($"Loading all recognizers...");
                Oscova.Recognizers.LoadAllTypes();
                // Recognizers whose names start with Sys.User are loaded first, then those that
                // start with Sys.Bot. Each name is lowercased before the comparison.
                foreach (var r in requiredEntities)
                {
                    if (r.ToLower().StartsWith(Sys.User))
                    {
                        Oscova.Recognizers.LoadType(r);
                    }
                }
                foreach (var r in requiredEntities)
                {
                    if (r.ToLower().StartsWith(Sys.Bot))
                    {
                        Oscova.Recognizers.LoadType(r);
                    }
                }
            }

            // When external vectors are available the classifier uses them; otherwise it falls
            // back to NIWR.
            if (Oscova.Language.WordVectors.IsLoaded)
            {
                Oscova.Classifier.Embedding = EmbedModel.External;
                Oscova.Classifier.WordVectors = Oscova.Language.WordVectors;

                foreach (var entityType in requiredEntities)
                {
                    // For an entity type "color", for example, the synthetic id is "___bcolor".
                    var contextEntityId = $"___b{entityType}";
                    bool vectorSet = false;
                    if (Oscova.Recognizers.Contains(entityType))
                    {
                        var recognizer = Oscova.Recognizers[entityType];
                        var entityRecognizer = recognizer as EntryRecognizer;
                        if (entityRecognizer != null)
                        {
                            foreach (var entry in entityRecognizer.Entries)
                            {
                                string word = entry.Value;
                                // The first entry value that has a vector supplies the copy.
                                // Nothing is copied if the synthetic id already has a vector.
                                if (Oscova.Language.WordVectors.Contains(word) && !Oscova.Language.WordVectors.Contains(contextEntityId))
                                {
                                    var data = Oscova.Language.WordVectors[word];
                                    Oscova.Language.WordVectors.Add(contextEntityId, data.Data);
                                    RequiredWords.Add(contextEntityId);
                                    OscovaBot.Logger.Trace<Trainer>($"Set WordVector({contextEntityId}) = WordVector({word})");
                                    vectorSet = true;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Recognizers that are not EntryRecognizer can supply candidate words
                            // through EntityExampleAttribute on their type. The first example that
                            // has a vector is used.
                            var entityExamples =
                                recognizer
                                .GetType()
                                .GetTypeInfo()
                                .GetCustomAttributes<EntityExampleAttribute>()
                                .ToList();

                            if (entityExamples.Count > 0)
                            {
                                foreach (var attr in entityExamples)
                                {
                                    foreach (var example in attr.Examples)
                                    {
                                        if (Oscova.Language.WordVectors.Contains(example) && !Oscova.Language.WordVectors.Contains(contextEntityId))
                                        {
                                            var data = Oscova.Language.WordVectors[example];
                                            Oscova.Language.WordVectors.Add(contextEntityId, data.Data);
                                            RequiredWords.Add(contextEntityId);
                                            OscovaBot.Logger.Trace<Trainer>($"Set WordVector({contextEntityId}) = WordVector({ example })");
                                            vectorSet = true;
                                            break;
                                        }
                                    }
                                    if (vectorSet) break;
                                }
                            }
                        }

                        // With no usable word, a generated random vector stands for the entity,
                        // and its id goes into KnownWords instead of RequiredWords.
                        if (!vectorSet)
                        {
                            OscovaBot.Logger.Trace<Trainer>($"Entity type {entityType} will be recognized by a random vector.");
                            WordVector instance = Oscova.Language.WordVectors.Generate(contextEntityId);
                            Oscova.Language.WordVectors.Add(instance);
                            KnownWords.Add(contextEntityId);
                        }
                    }
                    else
                    {
                        // No vector is created for an entity type whose recognizer is not
                        // registered.
                        OscovaBot.Logger.Warn<Trainer>($"WordVector for \"{entityType}\" could not be created. Recognizer \"{entityType}\" not found.");
                    }
                }
            }
            else
            {
                Oscova.Classifier.Embedding = EmbedModel.NIWR;
            }
        }

        /// <summary>
        /// Trains only in Deep mode, and only when no classifier was loaded from a model. It
        /// applies the configured learning rate and maximum loss first.
        /// </summary>
        private void TrainClassifier()
        {
            // The stopwatch starts in every case, but the elapsed time is logged only when
            // training actually runs.
            var stopwatch = Stopwatch.StartNew();
            if (Oscova.Configuration.ProcessingMode == ProcessingMode.Deep && !HasLoaded)
            {
                double learningRate = Oscova.Configuration.MachineLearning.LearningRate;
                double maxLoss = Oscova.Configuration.MachineLearning.MaxLoss;
                OscovaBot.Logger.Info<Trainer>($"Using { learningRate } as learningRate and { maxLoss } as maximum loss.");
                Oscova.Classifier.LearningRate = learningRate;
                Oscova.Classifier.MaxDelta = maxLoss;
                Oscova.Classifier.Train();
                OscovaBot.Logger.Info<Trainer>($"Training took { stopwatch.Elapsed.TotalSeconds } seconds.");
            }
        }
    }
}
