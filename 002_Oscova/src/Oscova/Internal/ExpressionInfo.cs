using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Melrono.Bot.Common;
using Melrono.Bot.Oscova.Attributes;
using Melrono.Bot.Oscova.Recognizers;
using Melrono.Utilities;
using Melrono.Utilities.Components;

namespace Melrono.Bot.Oscova.Internal
{
    /// <summary>
    /// Contains the expression.
    /// </summary>
    internal sealed class ExpressionInfo
    {
        /// <summary>
        /// Gets the regex used to identify braces.
        /// </summary>
        public static Regex BracesRegex { get; }

        /// <summary>
        /// Gets the regex used to identify entity placeholders.
        /// </summary>
        public static Regex TemplateEntityRegex { get; }

        /// <summary>
        /// Initializes <see cref="ExpressionInfo"/>
        /// </summary>
        static ExpressionInfo()
        {
            // Matches from an opening brace to the nearest closing brace that ends it. A group
            // directly after the opening brace, as in {{x}}, is taken whole.
            BracesRegex = RegexProvider.GetCompiledRegex("{([^{]|{[^{}]*}).*?}");
            // The pattern is greedy, so in one string it runs from "@{" to the last closing brace.
            TemplateEntityRegex = RegexProvider.GetCompiledRegex("@{(.+)}");
        }
        
        /// <summary>
        /// Initializes <see cref="ExpressionInfo"/>
        /// </summary>
        /// <param name="attribute">The expression attribute.</param>
        /// <param name="declaredEntities">The entities that have been declared in the class.</param>
        /// <param name="prompts">The prompts declared in the members of the class.</param>
        /// <param name="intentInfo"></param>
        internal ExpressionInfo(ExpressionAttribute attribute, List<EntityAttribute> declaredEntities,
            PromptCollection prompts, IntentInfo intentInfo)
        {
            Value = attribute.Value;
            Name = attribute.Name;
            // Null and empty values both count as empty, for example the blank expression
            // IntentHandler gives a fallback.
            IsEmpty = string.IsNullOrEmpty(Value);
            IntentInfo = intentInfo;

            // These lists stay empty until Initialize runs.
            Tokens = new List<ExpressToken>();
            RequiredEntityTypes = new List<string>();
            TextSequences = new List<TextSequence>();
            DeclaredEntities = declaredEntities;
            Prompts = prompts;
        }

        /// <summary>
        /// Gets the intent info.
        /// </summary>
        public IntentInfo IntentInfo { get; }
        /// <summary>
        /// Gets the list of required entity types.
        /// </summary>
        public List<string> RequiredEntityTypes { get; }
        /// <summary>
        /// Gets the list of declared entities.
        /// </summary>
        public List<EntityAttribute> DeclaredEntities { get; }
        /// <summary>
        /// Gets prompts.
        /// </summary>
        public PromptCollection Prompts { get; }
        /// <summary>
        /// Gets the collection of tokens.
        /// </summary>
        public List<ExpressToken> Tokens { get; }

        /// <summary>
        /// Gets the expression.
        /// </summary>
        public string Value { get; }
        /// <summary>
        /// Gets the name of the expression.
        /// </summary>
        public string Name { get; }
        /// <summary>
        /// Gets the list of text sequences.
        /// </summary>
        public List<TextSequence> TextSequences { get; }
        /// <summary>
        /// Gets whether the expression is empty.
        /// </summary>
        public bool IsEmpty { get; }

        /// <summary>
        /// Placeholders are shielded from normalization and tokenization. Each token then becomes a
        /// declared template entity (@{...}), a typed entity ({type} or {type:name}) or a word.
        /// </summary>
        public void Initialize(OscovaBot bot)
        {
            RegexReplacer replacer = new RegexReplacer();
            // Brace groups are replaced before template entities and before normalizing, so the
            // normalizer and tokenizer do not split or alter them.
            string replacedText = replacer.Replace(Value,BracesRegex);
            replacedText = replacer.Replace(replacedText, TemplateEntityRegex);

            replacedText = bot.Language.Normalizer.Normalize(replacedText);

            List<string> tokenizedExpressions = bot.Language.Tokenizer.Tokenize(replacedText);
            for (int i = 0; i < tokenizedExpressions.Count; i++)
            {
                // Puts the original placeholder text back into each token.
                tokenizedExpressions[i] = replacer.Revert(tokenizedExpressions[i]);
            }

            // These characters are passed as ignorable, and the trims below expect '@', '{' and
            // '}' to remain in safeAlphaNum.
            char[] ignorableCharacters = { '@', '{', '}', '.', ':', '-' };
            PromptCollection promptQueue = new PromptCollection(Prompts);
            // Counts only @{...} tokens. The nth template token is bound to DeclaredEntities[n],
            // which lists template entities before the handler's entities.
            int entityIndex = 0;
            foreach (string word in tokenizedExpressions)
            {
                string safeAlphaNum = Utility.Text.GetSafeAlphaNumeric(word, ignorableCharacters);
                // A token with nothing left after the safe-alphanumeric step, such as bare
                // punctuation, adds no token.
                if (string.IsNullOrEmpty(safeAlphaNum))
                    continue;

                // Keeps the text around the core. For example, if the core of "hi!" is "hi", the
                // format becomes "{0}!".
                string format = word.Replace(safeAlphaNum, "{0}");
                // Entities that aren't template entities are of a class Recognizer type.
                if (word.StartsWith("@{"))
                {
                    string entityName = safeAlphaNum.Trim('@', '{', '}');
                    if (string.IsNullOrEmpty(entityName))
                        InternalLog.ExpressionHasNoEntityAtPosition(Value);
                    if (DeclaredEntities.Count <= entityIndex)
                        InternalLog.ExpressionHasNoDeclaredEntityAtPosition(Value);
                    EntityAttribute data = DeclaredEntities[entityIndex];

                    // An existing entry recognizer gains the placeholder text as an entry, without
                    // duplicates. Other recognizer kinds are left unchanged.
                    if (bot.Recognizers.Contains(data.Type))
                    {
                        if (bot.Recognizers[data.Type] is EntryRecognizer e)
                        {
                            if (!e.Entries.Contains(entityName))
                                e.Entries.Add(entityName);
                        }
                    }
                    else
                    {
                        // For template entities. We don't want to initialize composite entities as they
                        // have no values.
                        if (!bot.Recognizers.IsCompositeType(data.Type))
                        {
                            // The new recognizer compares ordinally and ignores case, and the
                            // placeholder text is its only entry.
                            EntityRecognizer reg = new EntityRecognizer(data.Type, StringComparer.OrdinalIgnoreCase) {Entries = {entityName}};
                            bot.Recognizers.Add(reg);
                        }
                    }
                    ExpressToken tk = new ExpressToken(data.Type,ExpressTokenType.Entity)
                    {
                        FormatString = format
                    };
                    // The declared type is recorded, not the placeholder text.
                    RequiredEntityTypes.Add(data.Type);

                    // The type is removed after its first token, so each prompt marks at most one
                    // token as promptable.
                    if (promptQueue.Contains(data.Type))
                    {
                        tk.IsPromptable = true;
                        promptQueue.Remove(data.Type);
                    }

                    Tokens.Add(tk);

                    entityIndex++;
                }
                else if (word.StartsWith("{"))
                {
                    string entityName = safeAlphaNum.Trim('@', '{', '}');
                    string entityDisplayName = string.Empty;

                    // "{city:destination}" gives type "city" and display name "destination". With
                    // more than one colon, the whole text stays as the type.
                    var parts = entityName.Split(new []{':'});
                    if (parts.Length == 2)
                    {
                        entityName = parts[0];
                        entityDisplayName = parts[1];
                    }

                    // TypeName stays empty without a display name. IntentInfo.AdjustReferences
                    // renames an entity only when TypeName is non-empty.
                    ExpressToken tk = new ExpressToken(entityName,ExpressTokenType.Entity)
                    {
                        FormatString = format,
                        TypeName = entityDisplayName
                    };
                    RequiredEntityTypes.Add(entityName);

                    if (promptQueue.Contains(entityName))
                    {
                        tk.IsPromptable = true;
                        promptQueue.Remove(entityName);
                    }

                    Tokens.Add(tk);
                }
                else
                {
                    ExpressToken tk = new ExpressToken(safeAlphaNum,ExpressTokenType.Word)
                    {
                        FormatString = format
                    };
                    Tokens.Add(tk);
                }
            }

            // A TextSequence is built for each entity token whose value is "Prompt".
            for (int i = 0; i < Tokens.Count; i++)
            {
                var token = Tokens[i];
                if (token.Type != ExpressTokenType.Entity || token.Value != "Prompt") continue;
                TextSequence sequence = new TextSequence(Tokens, i);
                TextSequences.Add(sequence);
            }
        }

    }
}
