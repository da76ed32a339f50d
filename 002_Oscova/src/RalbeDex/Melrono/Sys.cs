using System;

namespace Melrono.Bot.Oscova
{
    /// <summary>
    /// Supported pre-built system entity types.
    /// </summary>
    public class Sys
    {
        internal const string TEMP = "TEMP";

        public const string Text = "sys.text";
        public const string Url = "sys.url";
        public const string Country = "sys.geo.country";
        public const string Positive = "sys.positive";
        public const string Negative = "sys.negative";
        public const string Color = "sys.color";
        public const string Number = "sys.number";
        public const string Ordinal = "sys.ordinal";
        public const string Integer = "sys.number.integer";
        public const string Language = "sys.language";
        public const string Email = "sys.email";
        public const string MusicGenre = "sys.music.genre";
        public const string UnitInformation = "sys.unit.information";
        public const string UnitInformationName = "sys.unit.information.name";
        public const string UnitLengthName = "sys.unit.length.name";
        public const string UnitWeightName = "sys.unit.weight.name";
        public const string UnitSpeedName = "sys.unit.speed.name";
        public const string UnitVolumeName = "sys.unit.volume.name";
        public const string UnitTemperatureName = "sys.unit.temperature.name";
        public const string UnitAreaName = "sys.unit.area.name";
        public const string Temperature = "sys.temperature";
        public const string UnitArea = "sys.unit.area";
        public const string UnitSpeed = "sys.unit.speed";
        public const string UnitLength = "sys.unit.length";
        public const string UnitVolume = "sys.unit.volume";
        public const string UnitWeight = "sys.unit.weight";
        public const string Duration = "sys.duration";
        public const string IpAddress = "sys.geo.ip";
        public const string Age = "sys.age";
        public static string UsPhoneNumber = "sys.phone.us";
        public const string UsPostalCode = "sys.geo.postal.us";
        public const string UkPostalCode = "sys.geo.postal.uk";
        public const string IndianPostalCode = "sys.geo.postal.ind";
        public const string Percentage = "sys.percentage";
        public const string StatesUS = "sys.geo.state.us";
        public const string StatesIndia = "sys.geo.state.ind";
        public const string NumberSequence = "sys.number.sequence";
        public const string Currency = "sys.currency";
        public const string CurrencyName = "sys.currency.name";
        public const string Cardinal = "sys.cardinal";
        public const string IndianPhoneNumber = "sys.phone.ind";
        public const string Time = "sys.time";
        public const string Month = "sys.date.month";
        public const string Day = "sys.date.day";
        public const string Date = "sys.date";
        public const string DateTime = "sys.date.time";
        public const string User = "sys.user";
        public const string Bot = "sys.bot";
    }
}
