/*
 * Turns an evaluation result into plain objects: ResultContract copies the request text and wraps
 * each intent and entity in its own contract. EntityContract lists an entity's Resolution-marked
 * properties by reflection. All values are read once, in the constructors.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Melrono.Bot.Oscova.Attributes;
using Melrono.Bot.Oscova.Interfaces;
using Melrono.Bot.Oscova.Internal;

namespace Melrono.Bot.Oscova.Contracts
{
    /// <summary>
    /// The JSON form of an <see cref="EvaluationResult"/>: the request text, the intents and the entities.
    /// </summary>
    public class ResultContract
    {
        public ResultContract(EvaluationResult result)
        {
            Query = result.Request.Text;
            // ToList builds the lists right away, in the order of result.Intents and
            // result.Entities.
            Intents = result.Intents.Select(i => new IntentContract(i)).ToList();
            Entities = result.Entities.Select(e => new EntityContract(e)).ToList();
        }

        public string Query { get; }
        public List<IntentContract> Intents { get; }
        public List<EntityContract> Entities { get; }
    }

    public class IntentContract
    {
        internal IntentContract(IntentResult intent)
        {
            Name = intent.Name;
            Score = intent.Score;
            Interpretation = intent.Interpretation;
            PromptMessage = intent.PromptMessage;
        }

        public string Name { get; }
        public double Score { get; }
        public string Interpretation { get; }
        public string PromptMessage { get; }
    }

    /// <summary>
    /// An entity, with the values of its <see cref="Resolution"/> properties.
    /// </summary>
    public class EntityContract
    {
        internal EntityContract(IEntity entity)
        {
            Type = entity.Type;
            Value = entity.Value;
            Index = entity.Index;
            // Each property of the entity's runtime type that carries a Resolution attribute gives
            // one item. The item is named by the attribute's Name, or by the property's name when
            // Name is null or empty. For example, an AmountUnitEntity with Amount 5 and Unit "kg"
            // gives ("amount", 5) and ("unit", "kg").
            Resolutions = entity.GetType().GetRuntimeProperties()
                .Select(p => new { Property = p, Attribute = p.GetCustomAttribute<Resolution>() })
                .Where(p => p.Attribute != null)
                .Select(p => new ResolutionItem(string.IsNullOrEmpty(p.Attribute.Name) ? p.Property.Name : p.Attribute.Name, p.Property.GetValue(entity)))
                .ToList();
        }

        public string Type { get; }
        public string Value { get; }
        public int Index { get; }
        public List<ResolutionItem> Resolutions { get; }
    }
}
