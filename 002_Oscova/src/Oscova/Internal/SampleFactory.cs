using System.Collections.Generic;
using System.Linq;
using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Interfaces;
using Melrono.Oryzer.Convolution;

namespace Melrono.Bot.Oscova.Internal
{
    /// <summary>
    /// Builds classifier samples. An entity stands in a sample as one pseudo-word, "___b" and its type,
    /// the word the trainer gives a vector.
    /// </summary>
    internal static class SampleFactory
    {
        /// <summary>
        /// GetClassSample and GetClassSamples must build the same pseudo-word for a type, or
        /// request samples and expression samples name entities differently.
        /// </summary>
        private const string EntityPrefix = "___b";

        /// <summary>
        /// The request tokens, with the words of each matched entity replaced by the entity's pseudo-word.
        /// </summary>
        public static Sample GetClassSample(Request request, ExpressionInfo expressionInfo, IntentInfo intentInfo, TokenCollection tokens, EntityCollection entities)
        {
            var sample = new Sample { ClassName = intentInfo.Name };
            IEntity previous = null;
            foreach (var token in tokens)
            {
                // Finds the entity whose span holds this token's start offset; entities with a
                // negative Index never match. Consecutive tokens of one entity give a single
                // pseudo-word, e.g. "new york" as a City gives one "___bCity".
                var entity = entities.FirstOrDefault(e => e.Index >= 0 && token.Index >= e.Index && token.Index < e.Index + e.Value.Length);
                if (entity == null)
                {
                    sample.Tokens.Add(token.Value);
                }
                else if (entity != previous)
                {
                    sample.Tokens.Add(EntityPrefix + entity.Type);
                }
                previous = entity;
            }
            return sample;
        }

        /// <summary>
        /// The expression's sample: its words, and a pseudo-word for each entity token.
        /// </summary>
        public static List<Sample> GetClassSamples(IntentInfo intentInfo, ExpressionInfo expressionInfo)
        {
            var sample = new Sample { ClassName = intentInfo.Name };
            // An entity token holds its type in Value, so it maps to the same pseudo-word
            // GetClassSample gives a matched entity of that type.
            sample.Tokens.AddRange(expressionInfo.Tokens.Select(t => t.Type == ExpressTokenType.Word ? t.Value : EntityPrefix + t.Value));
            return new List<Sample> { sample };
        }
    }

    /// <summary>
    /// Expands an expression into the samples the classifier learns.
    /// </summary>
    internal static class ContextExpander
    {
        /// <summary>
        /// The expression's sample, and one more for each context of the intent, with the context name as an added token.
        /// </summary>
        public static IEnumerable<Sample> ExpandContexts(IntentInfo intent, ExpressionInfo expression)
        {
            // Lazy: samples are built only as the result is enumerated, and each enumeration
            // builds new ones.
            var sample = SampleFactory.GetClassSamples(intent, expression)[0];
            yield return sample;
            foreach (var context in intent.Contexts)
            {
                var expanded = new Sample { ClassName = sample.ClassName };
                // Copies the tokens rather than sharing the list, so adding the context name
                // leaves the sample already yielded unchanged.
                expanded.Tokens.AddRange(sample.Tokens);
                expanded.Tokens.Add(context.Name);
                yield return expanded;
            }
        }
    }
}
