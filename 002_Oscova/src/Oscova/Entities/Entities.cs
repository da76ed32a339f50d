/*
 * Defines concrete entity types. BotEntity and UserEntity add an index to the base Entity, and
 * CurrencyNameEntity fixes the UnitEntity type. ColorEntity, CountryEntity and UrlEntity implement
 * IEntity directly, each with a fixed Sys type.
 */
using Melrono.Bot.Oscova.Attributes;
using Melrono.Bot.Oscova.Interfaces;

namespace Melrono.Bot.Oscova.Entities
{
    public class BotEntity : Entity
    {
        public BotEntity(string type, string value, int index) : base(type, value)
        {
            Index = index;
        }
    }

    public class UserEntity : Entity
    {
        public UserEntity(string type, string value, int index) : base(type, value)
        {
            Index = index;
        }
    }

    /// <summary>
    /// Value and Color are separate constructor arguments. ToString returns Color, not Value, and
    /// only Color appears among the resolutions of an EntityContract.
    /// </summary>
    public class ColorEntity : IEntity
    {
        public ColorEntity(string value, int index, string color)
        {
            Type = Sys.Color;
            Value = value;
            Index = index;
            Color = color;
        }

        [Resolution("color")]
        public string Color { get; }

        /// <summary>
        /// Type is the only settable property, so it can change after construction while Value,
        /// Index and Color stay as given.
        /// </summary>
        public string Type { get; set; }

        public string Value { get; }

        public int Index { get; }

        public override string ToString() => Color;
    }

    public class CountryEntity : IEntity
    {
        public CountryEntity(string value, int index, string country)
        {
            Type = Sys.Country;
            Value = value;
            Index = index;
            Country = country;
        }

        [Resolution("country")]
        public string Country { get; }

        public string Type { get; set; }

        public string Value { get; }

        public int Index { get; }

        public override string ToString() => Country;
    }

    public class CurrencyNameEntity : UnitEntity
    {
        public CurrencyNameEntity(string value, int index, string unit) : base(Sys.CurrencyName, value, index, unit)
        {
        }
    }

    /// <summary>
    /// With no Resolution property, a UrlEntity gives an empty resolution list, and ToString
    /// returns Value.
    /// </summary>
    public class UrlEntity : IEntity
    {
        public UrlEntity(string value, int index)
        {
            Type = Sys.Url;
            Value = value;
            Index = index;
        }

        public string Type { get; set; }

        public string Value { get; }

        public int Index { get; }

        public override string ToString() => Value;
    }
}
