using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Melrono.Bot.Oscova.Attributes;
using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Events;
using Melrono.Bot.Oscova.Interfaces;
using Melrono.Bot.Oscova.Recognizers;

namespace Melrono.Bot.Oscova.Internal
{
    /// <summary>
    /// Contains information about an intent.
    /// </summary>
    internal sealed class IntentInfo
    {
        /// <summary>
        /// Contains the parent OscovaBot object.
        /// </summary>
        private readonly OscovaBot _bot;
        /// <summary>
        /// Contains whether or not the expression can be learned by the machine learning algorithm.
        /// </summary>
        private bool _canMachineLearn;
        /// <summary>
        /// Contains the prompt collection.
        /// </summary>
        private readonly PromptCollection _prompts;
        /// <summary>
        /// Contains the parent intent.
        /// </summary>
        private readonly IntentInfo _parent;
        /// <summary>
        /// Contains the intent type.
        /// </summary>
        private IntentType _type;
        /// <summary>
        /// Contains the name of the intent.
        /// </summary>
        private readonly string _name;
        /// <summary>
        /// Contains the list of contextual attributes.
        /// </summary>
        private readonly List<ContextAttribute> _contexts;
        /// <summary>
        /// Contains the list of expressions.
        /// </summary>
        private readonly List<ExpressionInfo> _expressions;
        /// <summary>
        /// Contains the intent action.
        /// </summary>
        private readonly IntentAction _intentAction;
        /// <summary>
        /// Contains the dialog.
        /// </summary>
        private readonly Dialog _dialog;

        /// <summary>
        /// Initializes a new instance of <see cref="IntentInfo"/>.
        /// </summary>
        /// <param name="bot">The bot that owns this intent.</param>
        /// <param name="dialog">The dialog to which this intent belongs to.</param>
        private IntentInfo(OscovaBot bot, Dialog dialog)
        {
            _bot = bot;
            _dialog = dialog;
            _name = string.Empty;
            _contexts = new List<ContextAttribute>();
            _expressions = new List<ExpressionInfo>();

            _prompts = new PromptCollection();
            // A non-prompt intent is its own parent, so Parent is never null and Parent.Prompts
            // reads its own prompts.
            _parent = this;
            CanMachineLearn = true;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="IntentInfo"/> from what the handler collected.
        /// </summary>
        /// <param name="bot">The bot that owns this intent.</param>
        /// <param name="handler">The method, prompt, quick reply or SIML intent the intent is built from.</param>
        internal IntentInfo(OscovaBot bot, IntentHandler handler) : this(bot, handler.Dialog)
        {
            var configuration = bot.Configuration;
            // The dialog's IntentAlias, when set, is used instead of DialogName.
            var dialogName = string.IsNullOrEmpty(handler.Dialog.IntentAlias) ? handler.Dialog.DialogName : handler.Dialog.IntentAlias;
            // Prompt names already carry the parent's final name and are kept as given. For
            // example, dialog "Shop", method "Buy" and UseFullIntentName pass "Shop.Buy" to
            // IntentNameProvider.
            _name = handler.Parent != null ? handler.Name
                : configuration.IntentNameProvider(configuration.UseFullIntentName ? dialogName + "." + handler.Name : handler.Name);
            _parent = handler.Parent ?? this;
            _intentAction = handler.Action;
            Type = handler.Type;
            _contexts.AddRange(handler.Contexts);

            foreach (var prompt in handler.Prompts)
            {
                // A prompt opens a context in which only its prompt intent is viable.
                prompt.Context = prompt.Context ?? _name + "." + prompt.EntityType;
                // For example, with name "Shop.Buy" and entity type "city", an unset context
                // becomes "Shop.Buy.city".
                _prompts.Add(prompt);
            }
            foreach (var expression in handler.Expressions)
            {
                // Template entities come first so that ExpressionInfo.Initialize can bind the nth
                // @{...} placeholder to index n.
                var declaredEntities = expression.TemplateEntities.Select(t => new EntityAttribute(t)).Concat(handler.Entities).ToList();
                _expressions.Add(new ExpressionInfo(expression, declaredEntities, _prompts, this));
            }
            if (handler.MinScore > 0)
            {
                // The threshold is keyed by the final name, and a later intent with the same name
                // overwrites it.
                bot.CustomThresholds.MinimumScores[_name] = handler.MinScore;
            }
        }

        /// <summary>
        /// Gets the bot that owns this intent.
        /// </summary>
        internal OscovaBot Bot => _bot;

        /// <summary>
        /// Gets or sets whether the a machine learning algorithm can learn from this intent data.
        /// </summary>
        public bool CanMachineLearn
        {
            get { return _canMachineLearn; }
            private set { _canMachineLearn = value; }
        }

        /// <summary>
        /// Each entity token takes one entity of its type and may rename it to the token's display
        /// name. The intent's entities are then added to the result, skipping any already present.
        /// </summary>
        private static void AdjustReferences(Result result)
        {
            var existingCollection = new EntityCollection(result.CurrentIntent.Entities);
            foreach (var token in result.CurrentIntent.ExpressionInfo.Tokens)
            {
                if (token.Type == ExpressTokenType.Word)
                    continue;

                var foundEntity = existingCollection.OfType(token.Value);
                if (foundEntity != null && !string.IsNullOrEmpty(token.TypeName))
                    foundEntity.Type = token.TypeName;
                // Taken entities are removed, so a later token of the same type does not get the
                // one already used.
                existingCollection.Remove(foundEntity);
            }

            foreach (var entity in result.CurrentIntent.Entities)
            {
                if (!result.Entities.Contains(entity))
                    result.Entities.Add(entity);
            }
        }

        /// <summary>
        /// Gets the prompt collection.
        /// </summary>
        public PromptCollection Prompts => _prompts;
        /// <summary>
        /// Gets the parent intent.
        /// </summary>
        public IntentInfo Parent => _parent;
        /// <summary>
        /// Gets or sets the intent type.
        /// </summary>
        public IntentType Type
        {
            get { return _type; }
            private set { _type = value; }
        }
        /// <summary>
        /// Gets the name of the intent.
        /// </summary>
        public string Name => _name;
        /// <summary>
        /// Gets the list of contextual attributes.
        /// </summary>
        public List<ContextAttribute> Contexts => _contexts;
        /// <summary>
        /// Gets the list of expressions.
        /// </summary>
        public List<ExpressionInfo> Expressions => _expressions;
        /// <summary>
        /// Gets the intent action.
        /// </summary>
        public IntentAction IntentAction => _intentAction;
        /// <summary>
        /// Gets the parent dialog.
        /// </summary>
        public Dialog Dialog => _dialog;

        /// <summary>
        /// Determines if the intent is viable given the context.
        /// </summary>
        /// <param name="request"></param>
        /// <param name="requestContext"></param>
        /// <returns></returns>
        public bool IsViable(Request request, Context requestContext)
        {
            // If this is not a contextual fallback, then check if the contexts are viable.
            {
                // By default, the ContextualFallback intents must be already viable to be considered.
                if (Type == IntentType.ContextualFallback)
                {
                    // Check if the contextual fallback intent belongs to the last contextual fallback intent invoked.
                    if (!request.User.ActiveContextualFallbacks.Contains(Contexts[0].Name))
                    {
                        // A contextual fallback is viable only while its own context, Contexts[0],
                        // is still among the user's active contextual fallbacks.
                        return false;
                    }
                }

                // Check if the existing context has the intented context.
                foreach (var context in Contexts)
                {
                    // Every listed context must be present. An intent with no contexts is always
                    // viable.
                    if (!requestContext.Contains(context.Name))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks the parent's prompt types against the result, the current intent and short-term
        /// entities, ignoring case. When a type is missing, it sends that prompt, opens its
        /// context, keeps the result's entities short-term and returns false.
        /// </summary>
        public bool AreAllEntitiesSupplied(Context requestContext, Result result)
        {
            var expectedPrompts = new List<string>();
            foreach (var expectedPrompt in Parent.Prompts)
                expectedPrompts.Add(expectedPrompt.EntityType.ToLower());


            foreach (var entity in result.Entities)
            {
                var name = entity.Type.ToLower();
                if (expectedPrompts.Contains(name))
                    expectedPrompts.Remove(name);
            }

            foreach(var entity in result.CurrentIntent.Entities)
            {
                var name = entity.Type.ToLower();
                if (expectedPrompts.Contains(name))
                    expectedPrompts.Remove(name);
            }

            foreach (var entity in requestContext.ShortTermEntities)
            {
                var name = entity.Type.ToLower();
                if (expectedPrompts.Contains(name))
                    expectedPrompts.Remove(name);
            }

            if (expectedPrompts.Count > 0)
            {
                // The first missing type is taken in the parent's prompt order, so only one prompt
                // is sent per request.
                var missingEntityType = expectedPrompts[0];

                // If the lowercased type is not found in Parent.Prompts, the method falls through
                // and returns true.
                if (Parent.Prompts.Contains(missingEntityType))
                {
                    PromptAttribute prompt = Parent.Prompts[missingEntityType];
                    result.SendResponse(prompt.Message);
                    // The context is removed before being added again, so it is set up fresh
                    // rather than left from before.
                    requestContext.Remove(prompt.Context);
                    requestContext.Add(prompt.Context, 1);
                    // These entities are kept for the prompt intent, which adds them to its result
                    // once every type is supplied.
                    requestContext.ShortTermEntities.AddRange(result.Entities);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A prompt intent hands over to its parent once nothing is missing, and the parent then
        /// runs its own check. Other intents stop here while a prompt is pending.
        /// </summary>
        public void ProcessResult(Context requestContext, Result result)
        {
            switch (Type)
            {
                case IntentType.Prompt:
                    if (AreAllEntitiesSupplied(requestContext, result))
                    {
                        // The entities must be added before the clear, or the ones gathered over
                        // earlier prompts would be lost.
                        result.Entities.AddRange(requestContext.ShortTermEntities);
                        requestContext.ShortTermEntities.Clear();
                        Parent.ProcessResult(requestContext, result);
                    }
                    return;
                default:
                    if (!AreAllEntitiesSupplied(requestContext, result))
                        return;
                    break;
            }

            var args = new InvokingIntentEventArgs
            {
                Dialog = Dialog,
                Intent = result.CurrentIntent,
                Context = requestContext
            };
            // Raised before prompt contexts are closed and before the action runs.
            _bot.OnInvokingIntent(args);

            foreach (var prompt in Prompts)
            {
                // Closing the prompt contexts leaves prompt intents no longer viable on later
                // requests.
                requestContext.Remove(prompt.Context);
            }

            // Runs before Invoke, so the action sees renamed entities in result.Entities.
            AdjustReferences(result);
            Invoke(requestContext, result);
            
            // A contextual fallback runs once: its context leaves the active list, and
            // RemoveContextOnFallback also removes that context.
            if (Type == IntentType.ContextualFallback)
            {
                var lastContext = Contexts[0].Name;
                result.Request.User.ActiveContextualFallbacks.Remove(lastContext);
                if(_bot.Configuration.RemoveContextOnFallback)
                    requestContext.Remove(lastContext);
            }
        }

        private void Invoke(Context requestContext, Result result)
        {
            // CallCount is set from the user's frequency counter for this intent name before the
            // action runs.
            result.CurrentIntent.CallCount = result.User.IncrementIntentFrequency(Name);
            IntentAction.Invoke(requestContext, result);
        }
    }
}
