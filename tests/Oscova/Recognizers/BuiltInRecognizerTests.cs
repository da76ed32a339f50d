/*
 * Runs built-in entity recognizers against single messages on one shared bot that is trained
 * without dialogs. Each message is checked for an entity's type, matched text, position and
 * resolved values. The main theory row either demands one entity and compares its resolutions as a
 * space-joined string, or demands that no matching entity appears. Smaller facts check that a
 * number word is found only as a standalone word, that an ordinal's length covers its suffix, that
 * a rebuilt recognizer reports each entry once, and that an empty message carries no entities
 * over. Changes one test makes to the shared bot, such as the extra information-unit entry, stay
 * in place for the rest of the run.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Melrono.Bot.Oscova;
using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Contracts;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Recognizers;
using Xunit;

namespace Melrono.Tests.Oscova.Recognizers
{
    /// <summary>
    /// Each row: a message, the entity type, the matched text and the entity's resolutions joined by spaces
    /// (null: no such entity); {y} is this year, {+1} and {-1} are tomorrow and yesterday as "MMMM dd yyyy".
    /// </summary>
    public class BuiltInRecognizerTests
    {
        /// <summary>
        /// Built and trained on first use, then reused by every test in the class.
        /// </summary>
        private static readonly Lazy<OscovaBot> Bot = new Lazy<OscovaBot>(() =>
        {
            var bot = new OscovaBot();
            bot.Trainer.StartTraining();
            return bot;
        });

        /// <summary>
        /// When resolved is null the row asserts absence. A null type matches any type and a null
        /// value matches any text, so ("a 30 m2 flat", null, "30 m", null) forbids a "30 m" entity
        /// of any type. An empty resolved string means the entity has no resolutions, since joining
        /// none gives "". Type is a plain string, so a literal such as "sys.phone.us" works as well
        /// as a Sys constant.
        /// </summary>
        [Theory]
        // dates and times
        [InlineData("I was born on March 5th", Sys.Date, "March 5th", "March 05 {y}")]
        [InlineData("the 3rd of March", Sys.Date, "3rd of March", "March 03 {y}")]
        [InlineData("see you on March 12", Sys.Date, "March 12", "March 12 {y}")]
        [InlineData("on 12 March", Sys.Date, "12 March", "March 12 {y}")]
        [InlineData("yesterday was fine", Sys.Date, "yesterday", "{-1}")]
        [InlineData("yesterday was fine", Sys.Day, "yesterday", "{-1}")]
        [InlineData("back in September", Sys.Month, "September", "September September 01 {y}")]
        [InlineData("wake me at 7 am", Sys.Time, "7 am", "AM 07 00")]
        [InlineData("the meeting is at 5:45 pm", Sys.Time, "5:45 pm", "PM 05 45")]
        [InlineData("it is 18:00", Sys.Time, "18:00", "PM 06 00")]
        [InlineData("meet me tomorrow at 5 pm", Sys.DateTime, "tomorrow at 5 pm", "{+1} PM 05 00")]
        [InlineData("January 5th at 5 pm", Sys.DateTime, "January 5th at 5 pm", "January 05 {y} PM 05 00")]
        [InlineData("January 5th at 5 pm", Sys.Date, "January 5", null)]
        // numbers
        [InlineData("twenty one apples", Sys.Number, "twenty one", "21")]
        [InlineData("I have 1,250.5 coins", Sys.Number, "1,250.5", "1250.5")]
        [InlineData("the score is zero", Sys.Number, "zero", "0")]
        [InlineData("ip 192.168.1.1", Sys.Number, null, null)]
        [InlineData("42 people", Sys.Integer, "42", "42")]
        [InlineData("the 3rd time", Sys.Ordinal, "3rd", "3")]
        [InlineData("one thousand people", Sys.Ordinal, null, null)]
        [InlineData("code 12-34-56", Sys.NumberSequence, "12-34-56", "")]
        // amounts with units
        [InlineData("it is 30 degrees celsius", Sys.Temperature, "30 degrees celsius", "30 C")]
        [InlineData("it took 3 days", Sys.Duration, "3 days", "3 Days")]
        [InlineData("meet at 5 pm", Sys.Duration, null, null)]
        [InlineData("meet at 5 pm", Sys.UnitLength, null, null)]
        [InlineData("a plot of 200 acres", Sys.UnitArea, "200 acres", "200 Acres")]
        [InlineData("a 30 m2 flat", Sys.UnitArea, "30 m2", "30 m")]
        [InlineData("a 30 m2 flat", null, "30 m", null)]
        [InlineData("it costs $20", Sys.Currency, "$20", "20 USD")]
        [InlineData("it costs £15", Sys.Currency, "£15", "15 GBP")]
        [InlineData("download 500 MB", Sys.UnitInformation, "500 MB", "500 MB")]
        [InlineData("walk 3 km", Sys.UnitLength, "3 km", "3 km")]
        [InlineData("drive at 60 mph", Sys.UnitSpeed, "60 mph", "60 MilesPerHour")]
        [InlineData("pour 2 litres", Sys.UnitVolume, "2 litres", "2 L")]
        [InlineData("it weighs 5 kg", Sys.UnitWeight, "5 kg", "5 kg")]
        [InlineData("I am 25 years old", Sys.Age, "25 years", "25 Years")]
        [InlineData("it is 25% done", Sys.Percentage, "25%", "25 %")]
        // unit and currency names
        [InlineData("pay in USD", Sys.CurrencyName, "USD", "USD")]
        [InlineData("how many hectares", Sys.UnitAreaName, "hectares", "Hectares")]
        [InlineData("size in gigabytes", Sys.UnitInformationName, "gigabytes", "GB")]
        [InlineData("I want a coffee", Sys.UnitInformationName, null, null)]
        [InlineData("convert meters to feet", Sys.UnitLengthName, "feet", "Feets")]
        [InlineData("speed in mph", Sys.UnitSpeedName, "mph", "MilesPerHour")]
        [InlineData("volume in litres", Sys.UnitVolumeName, "litres", "L")]
        [InlineData("weight in kilograms", Sys.UnitWeightName, "kilograms", "kg")]
        [InlineData("celsius or fahrenheit", Sys.UnitTemperatureName, "fahrenheit", "F")]
        // places
        [InlineData("I live in the United States", Sys.Country, "United States", "United States of America")]
        [InlineData("hello from Ghana", Sys.Country, "Ghana", "Ghana")]
        [InlineData("she lives in New York", Sys.StatesUS, "New York", "New York")]
        [InlineData("I am from Tamil Nadu", Sys.StatesIndia, "Tamil Nadu", "Tamil Nadu")]
        [InlineData("zip 10001", Sys.UsPostalCode, "10001", "10001")]
        [InlineData("postcode SW1A 1AA", Sys.UkPostalCode, "SW1A 1AA", "SW1A 1AA")]
        [InlineData("pin code 560001", Sys.IndianPostalCode, "560001", "560001")]
        [InlineData("ip 192.168.1.1", Sys.IpAddress, "192.168.1.1", "")]
        // words and contacts
        [InlineData("paint it red", Sys.Color, "red", "Red")]
        [InlineData("I speak French", Sys.Language, "French", "French")]
        [InlineData("I love jazz music", Sys.MusicGenre, "jazz", "Jazz")]
        [InlineData("a proactive team", Sys.Positive, "proactive", "")]
        [InlineData("an abusive prostitute", Sys.Positive, null, null)]
        [InlineData("I am unable to come", Sys.Negative, "unable", "")]
        [InlineData("mail john@example.com", Sys.Email, "john@example.com", "")]
        [InlineData("visit https://www.example.com/page", Sys.Url, "https://www.example.com/page", "")]
        [InlineData("call (212) 555-1234", "sys.phone.us", "(212) 555-1234", "")]
        [InlineData("call +91 98765 43210", Sys.IndianPhoneNumber, "+91 98765 43210", "")]
        [InlineData("what is the weather like", null, null, null)]
        public void BuiltInRecognizersFindAndResolveTheirEntities(string message, string type, string value, string resolved)
        {
            // ResultContract exposes the result's entities with Type, Value, Index and
            // Resolutions.
            var entities = new ResultContract(Bot.Value.Evaluate(message)).Entities;
            if (resolved == null)
            {
                Assert.DoesNotContain(entities, e => (type == null || e.Type == type) && (value == null || e.Value == value));
                return;
            }

            // Both type and matched text must agree; an entity of the right type over a different
            // span does not count.
            var entity = entities.FirstOrDefault(e => e.Type == type && e.Value == value);
            // On failure, every entity found is listed as "type 'text'" to show what the
            // recognizers matched.
            Assert.True(entity != null, $"{type} '{value}' not in: " + string.Join(", ", entities.Select(e => $"{e.Type} '{e.Value}'")));
            // The expected index is the first ordinal occurrence of the text in the message. For
            // "meet me tomorrow at 5 pm" that gives 8 for "tomorrow at 5 pm".
            Assert.Equal(message.IndexOf(value, StringComparison.Ordinal), entity.Index);
            // Replaces {y} with this year and {+1} or {-1} (a sign and one digit) with that day
            // relative to today, written as "MMMM dd yyyy" in the invariant culture. So "{+1} PM
            // 05 00" becomes tomorrow's date text followed by " PM 05 00".
            var expected = Regex.Replace(resolved, @"\{([+-]\d|y)\}", m => m.Groups[1].Value == "y"
                ? DateTime.Today.Year.ToString(CultureInfo.InvariantCulture)
                : DateTime.Today.AddDays(int.Parse(m.Groups[1].Value)).ToString("MMMM dd yyyy", CultureInfo.InvariantCulture));
            // Each resolution value is converted invariantly and joined with spaces. For example,
            // the number "1,250.5" must resolve to "1250.5", and "30 degrees celsius" to the two
            // values "30" and "C".
            Assert.Equal(expected, string.Join(" ", entity.Resolutions.Select(r => Convert.ToString(r.Value, CultureInfo.InvariantCulture))));
        }

        [Fact]
        public void AWordNumberIsFoundAsAWordNotInsideAnother()
        {
            // "one" also occurs inside "someone" at index 4. Single requires exactly one Number
            // entity, and index 12 is the standalone word.
            var entity = new ResultContract(Bot.Value.Evaluate("someone has one apple")).Entities.Single(e => e.Type == Sys.Number);
            Assert.Equal(12, entity.Index);
        }

        [Fact]
        public void AnOrdinalSpansItsWholeText()
        {
            // OfType returns the ordinal entity itself here, cast to OrdinalEntity for its Length.
            var ordinal = (OrdinalEntity)Bot.Value.Evaluate("the 3rd time").Entities.OfType(Sys.Ordinal);
            // The length must be 3, covering the "rd" suffix, not just the digit.
            Assert.Equal("3rd".Length, ordinal.Length);
        }

        [Fact]
        public void ARebakedRecognizerFindsEachEntityOnce()
        {
            // Evaluating first makes the recognizer run once on its original entries before they
            // change.
            Bot.Value.Evaluate("size in gigabytes");
            var recognizer = (MultiEntryRecognizer)Bot.Value.Recognizers[Sys.UnitInformationName];
            // Adds a case-insensitive entry list holding "nibbles"; clearing IsBaked makes the
            // recognizer rebuild with it.
            recognizer.EntryList.Add(new EntryCollection(StringComparer.OrdinalIgnoreCase) { "nibbles" });
            recognizer.IsBaked = false;
            // Exactly two entities, one for "gigabytes" and one for "nibbles", so the rebuild must
            // not produce duplicates.
            Assert.Equal(2, Bot.Value.Evaluate("from gigabytes to nibbles").Entities.Count(e => e.Type == Sys.UnitInformationName));
        }

        [Fact]
        public void AnEmptyMessageHasNoNumberFromTheMessageBefore()
        {
            // A message with a number comes first, so any number left from it would show up in the
            // empty message's entities.
            Bot.Value.Evaluate("twenty apples");
            Assert.Empty(Bot.Value.Evaluate("").Entities);
        }
    }
}
