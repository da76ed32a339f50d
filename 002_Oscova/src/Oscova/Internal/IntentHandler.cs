using System.Collections.Generic;
using System.Reflection;
using Melrono.Bot.Oscova.Attributes;
using Melrono.Bot.Oscova.Collections;

namespace Melrono.Bot.Oscova.Internal
{
    /// <summary>
    /// What an intent is built from: a dialog method, a prompt, a quick reply or a SIML intent.
    /// </summary>
    internal class IntentHandler
    {
        public Dialog Dialog { get; set; }

        /// <summary>
        /// The intent name; a name without <see cref="Parent"/> is qualified by the bot's configuration.
        /// </summary>
        public string Name { get; set; }

        public IntentType Type { get; set; }

        /// <summary>
        /// The intent a prompt intent asks for; null for every other intent.
        /// </summary>
        public IntentInfo Parent { get; set; }

        public IntentAction Action { get; set; }

        public double MinScore { get; set; }

        public List<ContextAttribute> Contexts { get; } = new List<ContextAttribute>();

        public List<ExpressionAttribute> Expressions { get; } = new List<ExpressionAttribute>();

        public List<EntityAttribute> Entities { get; } = new List<EntityAttribute>();

        public List<PromptAttribute> Prompts { get; } = new List<PromptAttribute>();

        /// <summary>
        /// Sets the type: a fallback with a context is contextual to it, other fallbacks and intents with only empty
        /// expressions are default fallbacks. A fallback gets an empty expression, by which the trainer places it last.
        /// </summary>
        public void SetType(bool isFallback, string fallbackContext)
        {
            if (!string.IsNullOrEmpty(fallbackContext))
            {
                // The context is inserted at index 0 because a contextual fallback's IsViable and
                // ProcessResult read Contexts[0] as its own context.
                Contexts.Insert(0, new ContextAttribute(fallbackContext));
            }
            if (isFallback && Expressions.Count == 0)
            {
                // A fallback always has at least one expression, which CreateNoIntentResult needs
                // when it reads Expressions[0].
                Expressions.Add(new ExpressionAttribute());
            }
            if (isFallback)
            {
                Type = string.IsNullOrEmpty(fallbackContext) ? IntentType.DefaultFallback : IntentType.ContextualFallback;
            }
            else
            {
                // TrueForAll is true on an empty list, so a method with no expressions also
                // becomes a default fallback.
                Type = Expressions.TrueForAll(e => string.IsNullOrEmpty(e.Value)) ? IntentType.DefaultFallback : IntentType.UserDeclared;
            }
        }

        public static IntentHandler FromMethod(Dialog dialog, MethodInfo method)
        {
            var intent = method.GetCustomAttribute<IntentAttribute>();
            var fallback = method.GetCustomAttribute<FallbackAttribute>();
            var handler = new IntentHandler
            {
                Dialog = dialog,
                Name = string.IsNullOrEmpty(intent?.Name) ? method.Name : intent.Name,
                Action = new IntentAction(dialog, method),
                MinScore = intent?.MinScore ?? 0
            };
            handler.Contexts.AddRange(method.GetCustomAttributes<ContextAttribute>());
            handler.Expressions.AddRange(method.GetCustomAttributes<ExpressionAttribute>());
            handler.Entities.AddRange(method.GetCustomAttributes<EntityAttribute>());
            handler.Prompts.AddRange(method.GetCustomAttributes<PromptAttribute>());
            handler.SetType(fallback != null, fallback?.Context);
            return handler;
        }

        /// <summary>
        /// An intent that matches the missing entity alone, in the context the prompt opens, and completes its parent.
        /// </summary>
        public static IntentHandler FromPrompt(Dialog dialog, IntentInfo intent, PromptAttribute prompt)
        {
            // The name is "parent name:entity type". Parent being set keeps IntentInfo from
            // qualifying the name again, and the action is the parent's own.
            var handler = new IntentHandler
            {
                Dialog = dialog,
                Name = intent.Name + ":" + prompt.EntityType,
                Type = IntentType.Prompt,
                Parent = intent,
                Action = intent.IntentAction
            };
            // Reads the context IntentInfo gives each prompt, so call this only after the parent
            // IntentInfo has been built.
            handler.Contexts.Add(new ContextAttribute(prompt.Context));
            // The expression is the entity placeholder alone, so a reply holding just that entity
            // can match.
            handler.Expressions.Add(new ExpressionAttribute("{" + prompt.EntityType + "}"));
            return handler;
        }

        public static IntentHandler FromQuickReply(OscovaBot bot, Dialog dialog, QuickReply quickReply)
        {
            var handler = new IntentHandler
            {
                Dialog = dialog,
                Name = quickReply.TemplateExpression,
                Type = IntentType.UserDeclared,
                Action = new IntentAction(quickReply.Responder)
            };
            handler.Expressions.Add(new ExpressionAttribute(quickReply.TemplateExpression));
            return handler;
        }
    }
}
