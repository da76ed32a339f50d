/*
 * Builds lookup tables of canonical entries with their alternative spellings, covering measurement
 * units, currencies, calendar names, percentages and Indian states, for other parts of the bot to
 * match text against. Each public getter follows the same lazy pattern. On the first call it finds
 * its static field null, builds an EntryCollection with either a case-insensitive or a
 * case-sensitive ordinal comparer, fills it, and for most tables calls OrderByEntryLength. It then
 * stores the collection in the field, and every later call returns that same instance. The getters
 * do not depend on each other and may be called in any order.
 */
using Melrono.Bot.Oscova.Collections;
using System;

namespace Melrono.Bot.Oscova.Utilities
{
    /// <summary>
    /// Static holder with no instance state. Every table lives in one of the private static fields
    /// below and is shared by all callers for the life of the process.
    /// </summary>
    public static class EntryData
    {
        /// <summary>
        /// One cache field per getter. Each stays null until its getter first runs and is never
        /// reset afterwards, so a caller that mutates a returned collection changes it for every
        /// later caller too.
        /// </summary>
        private static EntryCollection _infoUnitSymbols;
        private static EntryCollection _infoUnitNames;
        private static EntryCollection _temperatureUnits;
        private static EntryCollection _ageUnits;
        private static EntryCollection _timeUnits;
        private static EntryCollection _areaUnits;
        private static EntryCollection _percentage;
        private static EntryCollection _volumeUnits;
        private static EntryCollection _weightUnits;
        private static EntryCollection _speedUnits;
        private static EntryCollection _lengthUnits;
        private static EntryCollection _currencyUnits;
        private static EntryCollection _indianStates;
        private static EntryCollection _monthNames;
        private static EntryCollection _dayOfWeek;

        /// <summary>
        /// Returns the full-word names of bit and byte units, each grouped under its short symbol,
        /// including both the decimal prefixes (Kb, MB, ...) and the binary prefixes (Kib, MiB,
        /// ...).
        /// </summary>
        public static EntryCollection GetInformationUnitNames()
        {
            // The null check is the only guard against rebuilding, so the 26 AddSynonyms calls
            // below run once and later calls return the cached table directly.
            if (_infoUnitNames == null)
            {
                // Uses a case-insensitive comparer, unlike the symbol table below, which uses a
                // case-sensitive one.
                _infoUnitNames = new EntryCollection(StringComparer.OrdinalIgnoreCase);
                // Each call pairs one symbol with its plural and singular names, plural first. The
                // lowercase-b symbols stand for bits and the uppercase-B symbols for bytes. This
                // table never calls OrderByEntryLength.
                _infoUnitNames.AddSynonyms("b", new[] { "bits", "bit" });
                _infoUnitNames.AddSynonyms("B", new[] { "bytes", "byte" });
                _infoUnitNames.AddSynonyms("Eb", new[] { "exabits", "exabit" });
                _infoUnitNames.AddSynonyms("EB", new[] { "exabytes", "exabyte" });
                _infoUnitNames.AddSynonyms("Gb", new[] { "gigabits", "gigabit" });
                _infoUnitNames.AddSynonyms("GB", new[] { "gigabytes", "gigabyte" });
                _infoUnitNames.AddSynonyms("Kb", new[] { "kilobits", "kilobit" });
                _infoUnitNames.AddSynonyms("KB", new[] { "kilobytes", "kilobyte" });
                _infoUnitNames.AddSynonyms("Mb", new[] { "megabits", "megabit" });
                _infoUnitNames.AddSynonyms("MB", new[] { "megabytes", "megabyte" });
                _infoUnitNames.AddSynonyms("Pb", new[] { "petabits", "petabit" });
                _infoUnitNames.AddSynonyms("PB", new[] { "petabytes", "petabyte" });
                _infoUnitNames.AddSynonyms("Tb", new[] { "terabits", "terabit" });
                _infoUnitNames.AddSynonyms("TB", new[] { "terabytes", "terabyte" });
                _infoUnitNames.AddSynonyms("Eib", new[] { "exbibits", "exbibit" });
                _infoUnitNames.AddSynonyms("EiB", new[] { "exbibytes", "exbibyte" });
                _infoUnitNames.AddSynonyms("Gib", new[] { "gibibits", "gibibit" });
                _infoUnitNames.AddSynonyms("GiB", new[] { "gibibytes", "gibibyte" });
                _infoUnitNames.AddSynonyms("Kib", new[] { "kibibits", "kibibit" });
                _infoUnitNames.AddSynonyms("KiB", new[] { "kibibytes", "kibibyte" });
                _infoUnitNames.AddSynonyms("Mib", new[] { "mebibits", "mebibit" });
                _infoUnitNames.AddSynonyms("MiB", new[] { "mebibytes", "mebibyte" });
                _infoUnitNames.AddSynonyms("Pib", new[] { "pebibits", "pebibit" });
                _infoUnitNames.AddSynonyms("PiB", new[] { "pebibytes", "pebibyte" });
                _infoUnitNames.AddSynonyms("Tib", new[] { "tebibits", "tebibit" });
                _infoUnitNames.AddSynonyms("TiB", new[] { "tebibytes", "tebibyte" });
            }
            // After the first call this returns the identical instance every time; it does not
            // return a copy.
            return _infoUnitNames;
        }

        /// <summary>
        /// Returns the bare bit and byte symbols, with no synonyms and no OrderByEntryLength call.
        /// </summary>
        public static EntryCollection GetInformationUnitSymbols()
        {
            if (_infoUnitSymbols == null)
            {
                // StringComparer.Ordinal compares case exactly, so "Mb" and "MB", or "Kib" and
                // "KiB", are distinct strings here. Under OrdinalIgnoreCase each of those pairs
                // would compare equal. The collection initializer calls the single-string Add once
                // per listed symbol, which makes 26 calls.
                _infoUnitSymbols = new EntryCollection(StringComparer.Ordinal)
                {
                    "b",
                    "B",
                    "Eb",
                    "EB",
                    "Gb",
                    "GB",
                    "Kb",
                    "KB",
                    "Mb",
                    "MB",
                    "Pb",
                    "PB",
                    "Tb",
                    "TB",
                    "Eib",
                    "EiB",
                    "Gib",
                    "GiB",
                    "Kib",
                    "KiB",
                    "Mib",
                    "MiB",
                    "Pib",
                    "PiB",
                    "Tib",
                    "TiB",
                };
            }
            // Same shared-instance rule as the other getters.
            return _infoUnitSymbols;
        }

        /// <summary>
        /// Returns the seven weekday names, with no abbreviations.
        /// </summary>
        public static EntryCollection GetDayOfWeekNames()
        {
            if (_dayOfWeek == null)
            {
                // nameof(DayOfWeek.Sunday) evaluates at compile time to the plain string "Sunday",
                // so the entries are the enum member names as written. They do not depend on the
                // current culture.
                _dayOfWeek = new EntryCollection(StringComparer.OrdinalIgnoreCase)
                {
                    nameof(DayOfWeek.Sunday),
                    nameof(DayOfWeek.Monday),
                    nameof(DayOfWeek.Tuesday),
                    nameof(DayOfWeek.Wednesday),
                    nameof(DayOfWeek.Thursday),
                    nameof(DayOfWeek.Friday),
                    nameof(DayOfWeek.Saturday)
                };
                // Called once, right after filling, so every later caller sees the collection in
                // whatever order this call leaves it.
                _dayOfWeek.OrderByEntryLength();
            }
            return _dayOfWeek;
        }

        /// <summary>
        /// Returns the twelve month names. Only January and February also carry an abbreviation.
        /// </summary>
        public static EntryCollection GetMonthNames()
        {
            if (_monthNames == null)
            {
                // Entries written as { name, array } go through the two-argument Add, and bare
                // strings go through the single-string Add. For example, "jan" is attached to
                // "January", while "March" is added with no alternatives.
                _monthNames = new EntryCollection(StringComparer.OrdinalIgnoreCase)
                {
                    { "January", new[] { "jan" } },
                    { "February", new[] { "feb" } },
                    "March",
                    "April",
                    "May",
                    "June",
                    "July",
                    "August",
                    "September",
                    "October",
                    "November",
                    "December"
                };
                // Ordering is applied after all twelve entries are added. Entries added to the
                // cached instance later are not re-ordered by this getter.
                _monthNames.OrderByEntryLength();
            }
            return _monthNames;
        }
       
        /// <summary>
        /// Returns state and union-territory names, all as single-string entries except Haryana,
        /// which also carries "hr".
        /// </summary>
        public static EntryCollection GetIndianStates()
        {
            if (_indianStates == null)
            {
                // Several names contain spaces, such as "Tamil Nadu" and "Dadra and Nagar Haveli
                // and Daman and Diu". They are stored as whole multi-word strings rather than
                // split into words.
                _indianStates = new EntryCollection(StringComparer.OrdinalIgnoreCase)
                {
                    "Andhra Pradesh",
                    "Arunachal Pradesh",
                    "Assam",
                    "Bihar",
                    "Chhattisgarh",
                    "Goa",
                    "Gujarat",
                    { "Haryana", new[] { "hr" } },
                    "Himachal Pradesh",
                    "Jammu and Kashmir",
                    "Jharkhand",
                    "Karnataka",
                    "Kerala",
                    "Madhya Pradesh",
                    "Maharashtra",
                    "Manipur",
                    "Meghalaya",
                    "Mizoram",
                    "Nagaland",
                    "Odisha",
                    "Punjab",
                    "Rajasthan",
                    "Sikkim",
                    "Tamil Nadu",
                    "Telangana",
                    "Tripura",
                    "Uttar Pradesh",
                    "Uttarakhand",
                    "West Bengal",
                    "Andaman and Nicobar Islands",
                    "Chandigarh",
                    "Dadra and Nagar Haveli and Daman and Diu",
                    "The Government of NCT of Delhi",
                    "Lakshadweep",
                    "Puducherry"
                };
                // Applied after all names are added, as in the other ordered tables.
                _indianStates.OrderByEntryLength();
            }
            return _indianStates;
        }

        /// <summary>
        /// Returns currency entries keyed by currency code, each paired with one or more symbols or
        /// written forms.
        /// </summary>
        public static EntryCollection GetCurrencyUnits()
        {
            if (_currencyUnits == null)
            {
                // Every entry is a two-argument Add call, mostly with a one-element array. PLN's
                // entry carries three forms, and the code "VT" is its own only form. Many codes
                // are added through more than one call, for example USD four times and SDG, TJS
                // and UYU several times. How repeated keys combine is decided by EntryCollection's
                // Add. Some entries hold plain letters such as "K", "L", "S" or "R", and with this
                // case-insensitive comparer those also compare equal to their lowercase forms.
                _currencyUnits = new EntryCollection(StringComparer.OrdinalIgnoreCase)
                {
                    // Aruban Florin 
                    { "AWG", new[] { "&#x0192;" } },
                    { "AWG", new[] { "Afl." } },
                    // USA
                    { "USD", new[] { "US$" } },
                    { "USD", new[] { "&#x0024;" } },
                    // Hong Kong
                    { "HKD", new[] { "HK &#x0024;" } },
                    // UK 
                    { "GBP", new[] { "&#xA3;" } },
                    // Afghani 
                    { "AFN", new[] { "&#x060B;" } },
                    // Algerian Dinar
                    { "DZD", new[] { "دج" } },
                    // Argentinian Peso
                    { "ARS", new[] { "&#x0024;" } },
                    // Australian Dollar
                    { "AUD", new[] { "A&#x0024;" } },
                    // Azerbaijani Manat
                    { "AZN", new[] { "&#x20BC;" } },
                    // Sudanese Pound
                    { "SDG", new[] { "&#x062C;,.&#x0633;" } },
                    // Saudi Riyal
                    { "SAR", new[] { "&#xFDFC;" } },
                    // Taiwanese Yuan
                    { "TWD", new[] { "NT&#x0024;" } },
                    // Turkish Lira
                    { "TRY", new[] { "&#x20BA;" } },
                    // Ukrainian Hryvnia
                    { "UAH", new[] { "&#x20b4;" } },
                    // Ghanaian Cedi
                    { "GHS", new[] { "&#x20B5;" } },
                    // Israeli Shekel
                    { "ILS", new[] { "&#x20AA;" } },
                    // Japanese Yen
                    { "JPY", new[] { "&#xA5;" } },
                    // Kenyan Shilling
                    { "KES", new[] { "KSh" } },
                    // Kyrgyz Som
                    { "KGS", new[] { "&#x043B;&#x0432;" } },
                    // Kazakhstani Tenge
                    { "KZT", new[] { "&#x20B8;" } },
                    { "INR", new[] { "&#x20B9;" } },
                    { "MAD", new[] { "&#x62F;.&#x645;." } },
                    { "MUR", new[] { "&#x20A8;" } },
                    { "RUB", new[] { "&#x20BD;" } },
                    { "THB", new[] { "&#x0E3F;" } },
                    { "UZS", new[] { "&#x043B;&#x0432;" } },
                    { "NGN", new[] { "&#x20A6;" } },
                    { "NPR", new[] { "Rs" } },
                    { "NZD", new[] { "NZ&#x0024;" } },
                    { "OMR", new[] { "&#xFDFC;" } },
                    { "PAB", new[] { "B/." } },
                    { "PEN", new[] { "S/." } },
                    { "PGK", new[] { "K" } },
                    { "PHP", new[] { "&#x20B1;" } },
                    { "PKR", new[] { "&#x20A8;" } },
                    { "PLN", new[] { "z&#x0142;", "Zl", "zl" } },
                    { "PYG", new[] { "&#x20B2;" } },
                    { "QAR", new[] { "&#xFDFC;" } },
                    { "RMB", new[] { "&#xA5;" } },
                    { "RON", new[] { "lei" } },
                    { "RSD", new[] { "&#x0414;&#x0438;&#x043D;&#x002E;" } },
                    { "RUB", new[] { "&#x20BD;" } },
                    { "SAR", new[] { "&#xFDFC;" } },
                    { "SBD", new[] { "SI&#x0024;" } },
                    { "SCR", new[] { "&#x20A8;" } },
                    { "SDG", new[] { "&#x062C;,.&#x0633;" } },
                    { "SDG", new[] { "&#x062C;.&#x0633;" } },
                    { "SEK", new[] { "kr" } },
                    { "SGD", new[] { "S&#x0024;" } },
                    { "SOS", new[] { "S" } },
                    { "SRD", new[] { "&#x0024;" } },
                    { "SSP", new[] { "&#xA3;" } },
                    { "STD", new[] { "Db" } },
                    { "SYP", new[] { "&#xA3;" } },
                    { "SYP", new[] { "&#x0644;.&#x0633;" } },
                    { "SZL", new[] { "L" } },
                    { "THB", new[] { "&#x0E3F;" } },
                    { "TJS", new[] { "&#x0405;&#x041C;" } },
                    { "TJS", new[] { "&#x045C;&#x043C;" } },
                    { "TJS", new[] { "&#x0422;&#x0421;&#x041C;" } },
                    { "TJS", new[] { "&#x062A;.&#x0633;" } },
                    { "TMT", new[] { "m" } },
                    { "TND", new[] { "&#x062F;.&#x062A;" } },
                    { "TOP", new[] { "T&#x0024;" } },
                    { "TRY", new[] { "&#x20A4;" } },
                    { "TRY", new[] { "&#x20BA;" } },
                    { "TTD", new[] { "TT&#x0024;" } },
                    { "TZS", new[] { "&#x0024;" } },
                    { "TZS", new[] { "S" } },
                    { "UAH", new[] { "&#x0055;&#x0061;&#x0068;" } },
                    { "UAH", new[] { "&#x20b4;" } },
                    { "UGX", new[] { "U" } },
                    { "UYU", new[] { "$U" } },
                    { "USD", new[] { "&#x0024;" } },
                    { "USD", new[] { "US&#x0024;" } },
                    { "UYU", new[] { "&#x0024;U" } },
                    { "UYU", new[] { "UA&#x0024;" } },
                    { "UYU", new[] { "UA&#x0024;" } },
                    { "UZS", new[] { "&#x0421;&#x045E;&#x043C;" } },
                    { "UZS", new[] { "&#x043B;&#x0432;" } },
                    { "VND", new[] { "&#x20AB;" } },
                    { "VT", new[] { "VT" } },
                    { "WST", new[] { "WS&#x0024;" } },
                    { "XAF", new[] { "FCFA" } },
                    { "XCD", new[] { "&#x0024;" } },
                    { "XDR", new[] { "SDR" } },
                    { "XOF", new[] { "CFA" } },
                    { "XPF", new[] { "F" } },
                    { "YER", new[] { "&#xFDFC;" } },
                    { "ZAR", new[] { "R" } },
                    { "ZMW", new[] { "&#x0051;" } }
                };
                // Ordering runs once, after all currency entries are added.
                _currencyUnits.OrderByEntryLength();
            }
            return _currencyUnits;
        }

        /// <summary>
        /// Returns a one-entry table mapping "%" to the words "percentage" and "percent". No
        /// ordering call is made.
        /// </summary>
        public static EntryCollection GetPercentage()
        {
            if (_percentage == null)
            {
                // Case-insensitive, so "Percent" and "PERCENT" compare equal to the listed
                // "percent".
                _percentage = new EntryCollection(StringComparer.OrdinalIgnoreCase)
                {
                    { "%", new[] { "percentage", "percent" } },
                };
            }
            return _percentage;
        }
        
        /// <summary>
        /// Returns units used for ages (years, months, weeks and days), each with a short form and
        /// a plural word.
        /// </summary>
        public static EntryCollection GetAgeUnits()
        {
            if (_ageUnits == null)
            {
                // Built with AddSynonyms calls instead of a collection initializer, like the
                // information-unit names table.
                _ageUnits = new EntryCollection(StringComparer.OrdinalIgnoreCase);
                // The capitalised key differs from its lowercase synonym "years" only by case, and
                // the comparer here ignores case.
                _ageUnits.AddSynonyms("Years", new[] { "y", "years" });
                _ageUnits.AddSynonyms("Months", new[] { "mo", "months" });
                _ageUnits.AddSynonyms("Weeks", new[] { "w", "weeks" });
                _ageUnits.AddSynonyms("Days", new[] { "d", "days" });
                // This ordering step is the one difference in how this table is built compared
                // with the information-unit names table.
                _ageUnits.OrderByEntryLength();
            }
            return _ageUnits;
        }

        /// <summary>
        /// Returns time-of-day markers and calendar periods, each with abbreviated or punctuated
        /// variants.
        /// </summary>
        public static EntryCollection GetTimeUnits()
        {
            if (_timeUnits == null)
            {
                // The am and pm entries list dotted spellings such as "a.m" and "am.". Quarters,
                // Years, Months and Days each carry a one- or two-letter short form, with Quarters
                // also carrying a word form.
                _timeUnits = new EntryCollection(StringComparer.OrdinalIgnoreCase)
                {
                    { "am", new[] { "a.m", "am." } },
                    { "pm", new[] { "p.m", "pm." } },
                    { "Quarters", new[] { "q", "preiods" } },
                    { "Years", new[] { "y" } },
                    { "Months", new[] { "mo" } },
                    { "Days", new[] { "d" } },
                };
                // Applied once after filling, as in the other ordered tables.
                _timeUnits.OrderByEntryLength();
            }
            return _timeUnits;
        }

        /// <summary>
        /// Returns the three temperature scales keyed by their single-letter symbol.
        /// </summary>
        public static EntryCollection GetTemperatureUnits()
        {
            if (_temperatureUnits == null)
            {
                // The C and F entries repeat their own letter in lowercase among the synonyms and
                // also include an HTML character-reference string. K lists only its full word.
                _temperatureUnits = new EntryCollection(StringComparer.OrdinalIgnoreCase)
                {
                    { "C", new[] { "celsiuses", "celsius", "centigrade", "centigrades", "c", "&#x2103;" } },
                    { "F", new[] { "fahrenheit", "f", "&#x2109;" } },
                    { "K", new[] { "kelvin" } },
                };
                // Ordered after the three entries are added.
                _temperatureUnits.OrderByEntryLength();
            }
            return _temperatureUnits;
        }

        /// <summary>
        /// Returns area units keyed mostly by the matching length symbol. The squared written forms
        /// appear among the synonyms, for example "km2".
        /// </summary>
        public static EntryCollection GetAreaUnits()
        {
            if (_areaUnits == null)
            {
                // Hectares is added through three separate calls with one word each, while Ares
                // and Acres list all their forms in one call. Squared forms appear both with a
                // trailing 2 and with an HTML character-reference suffix.
                _areaUnits = new EntryCollection(StringComparer.OrdinalIgnoreCase)
                {
                    { "mm", new[] { "millimeter", "millimeters", "mm", "mm2", "mm&#xB2;" } },
                    { "hm", new[] { "hm2", "hm&#xB2;" } },
                    { "cm", new[] { "cm2", "cm&#xB2;" } },
                    { "dm", new[] { "dm2", "dm&#xB2;" } },
                    { "km", new[] { "km2", "km&#xB2;" } },
                    { "m", new[] { "m2", "m&#xB2;", "meter2" } },
                    { "Hectares", new[] { "ha" } },
                    { "Hectares", new[] { "hectare" } },
                    { "Hectares", new[] { "hectares" } },
                    { "Ares", new[] { "ar", "are", "ares" } },
                    { "Acres", new[] { "acre", "acres" } },
                    { "Feets", new[] { "ft2", "ft&#xB2;" } },
                    { "Yards", new[] { "yd2", "yd&#xB2;" } },
                    { "Miles", new[] { "mi2", "mi&#xB2;" } },
                };
                // Ordered once after the fourteen initializer calls complete.
                _areaUnits.OrderByEntryLength();
            }
            return _areaUnits;
        }

        /// <summary>
        /// Returns speed units keyed by short names such as "kmph" and "kms". Each key lists slash,
        /// abbreviated and spelled-out forms.
        /// </summary>
        public static EntryCollection GetSpeedUnits()
        {
            if (_speedUnits == null)
            {
                // Several keys also appear among their own synonyms, for example "ms", "kmph" and
                // "kms". Forms like "km/hr" and "kilometers/hour" are stored as whole strings,
                // slash included.
                _speedUnits = new EntryCollection(StringComparer.OrdinalIgnoreCase)
                {
                    { "FeetsPerSecond", new[] { "f/s", "ft/s", "fps" } },
                    { "MilesPerHour", new[]
                        {
                            "m/h", "miles/h", "MPH"
                        }
                    },
                    { "ms", new[]
                        {
                            "meters/s", "ms",
                            "msec", "mps", "m/s"
                        }
                    },
                    { "kmph", new[]
                        {
                            "kmph", "kmhr", "km/hr", "km/hour",
                            "kilometer/hour", "kilometres/hour", "kilometers/hour",
                        }
                    },
                    { "kms", new[]
                        {
                            "kms", "kms/s", "km/s",
                            "kilometers/s", "kilometres/s",
                            "kilometres/sec", "kilometers/sec"
                        }
                    },
                    { "mmh", new[] { "mm/h", "mm/hr", "millimeter/hour" } },
                    { "mms", new[] { "mm/s" } }
                };
                // Ordered once after all seven entries are added.
                _speedUnits.OrderByEntryLength();
            }
            return _speedUnits;
        }

        /// <summary>
        /// Returns length units from picometres up to nautical miles. Keys are symbols or
        /// descriptive names, some containing triple underscores, which are used as written.
        /// </summary>
        public static EntryCollection GetLengthUnits()
        {
            if (_lengthUnits == null)
            {
                // Synonyms include punctuation and spaces: the apostrophe for feet, "n mi" and
                // "nautical miles". The km and hm lists include an uppercase form that, with this
                // case-insensitive comparer, compares equal to the lowercase one. The µm entry
                // lists both the micro sign and the Greek mu form, which are different characters.
                _lengthUnits = new EntryCollection(StringComparer.OrdinalIgnoreCase)
                {
                    { "Feets", new[]
                        {
                            "ft", "foot", "feet",
                            "'"
                        }
                    },
                    { "Milli___Inches", new[]
                        {
                            "mil", "mils"
                        }
                    },
                    { "Thou", new[] { "thou" } },
                    { "Miles", new[]
                        {
                            "mi", "mile", "miles"
                        }
                    },
                    { "Nautical___Mils", new[] { "n mi" } },
                    { "Nautical___Miles", new[]
                        {
                            "nmi", "nautical miles", "nautical mile",
                            "mitres", "mitre"
                        }
                    },
                    { "Yards", new[]
                        {
                            "yards", "yard", "yd"
                        }
                    },
                    { "km", new[]
                        {
                            "kmt", "kms", "km", "kilometers",
                            "kilometres", "KM"
                        }
                    },
                    { "hm", new[]
                        {
                            "hmt", "hms", "hm", "hectometers",
                            "hectometres", "HM"
                        }
                    },
                    { "dam", new[] { "dam" } },
                    { "m", new[] { "meters", "metres" } },
                    { "dm", new[] { "decimeters", "decimetres" } },
                    { "cm", new[] { "centimeters", "centimetres" } },
                    { "mm", new[] { "millimeters", "millimetres" } },
                    { "µm", new[] { "micrometers", "micrometres", "um", "μm" } },
                    { "nm", new[] { "nanometers", "nanometres", "nm" } },
                    { "pm", new[] { "picometers", "picometres", "pm" } },
                };
                // Ordered once after all seventeen entries are added.
                _lengthUnits.OrderByEntryLength();
            }
            return _lengthUnits;
        }

        /// <summary>
        /// Returns volume units, metric litre-based and cubic forms plus cubic inches, each with
        /// symbol, caret-power and spelled-out variants.
        /// </summary>
        public static EntryCollection GetVolumeUnits()
        {
            if (_volumeUnits == null)
            {
                // Cubic forms appear in three written styles: a trailing 3 ("cm3"), a caret power
                // ("cm^3") and an HTML character-reference suffix. The µl and cm3 lists contain
                // some repeated strings within the same array.
                _volumeUnits = new EntryCollection(StringComparer.OrdinalIgnoreCase)
                {
                    { "m3", new[] { "m3", "m&#xB3;", "m^3", "meter3" } },
                    { "kl", new[] { "kl" } },
                    { "L", new[] { "l", "L", "liters", "litres" } },
                    { "kL", new[] { "kL", "kiloliters", "kilolitres" } },
                    { "dl", new[] { "dl", "decilitres", "decileters" } },
                    { "cl", new[] { "cl", "centilitres", "centileters" } },
                    { "ml", new[] { "ml", "milliliters", "millilitres" } },
                    { "µl", new[] { "µl", "ul", "μl", "microlitres", "microliters", "ul", "μl" } },
                    { "nl", new[] { "nl", "nanolitres", "nanoliters" } },
                    { "pl", new[] { "pl", "picolitres", "picoliters" } },
                    { "cm3", new[]
                        {
                            "cm3", "cubic centimeter", "cubic centimeters",
                            "cubic centimetre", "cubic centimetres",
                            "cm^3", "cm3", "cm&#xB3;"
                        }
                    },
                    { "dm3", new[] { "dm3", "dm&#xB3;", "dm^3" } },
                    { "mm3", new[] { "mm3", "mm&#xB3;", "mm^3" } },
                    { "nm3", new[] { "nm3", "nm&#xB3;", "nm^3" } },
                    { "CubicInches", new[]
                        {
                            "in3", "inch3", "inches3",
                            "cubic inches", "cubic inch",
                            "in^3", "inch^3", "inches^3",
                            "in&#xB3;"
                        }
                    }
                };
                // Ordered once after all fifteen entries are added.
                _volumeUnits.OrderByEntryLength();
            }
            return _volumeUnits;
        }

        /// <summary>
        /// Returns mass units keyed by metric symbol, plus the "Short___Tons" and "Stones" keys,
        /// each with singular and plural words.
        /// </summary>
        public static EntryCollection GetWeightUnits()
        {
            if (_weightUnits == null)
            {
                // The µg entry adds "mcg" and repeats its own key as a synonym, and "t" does the
                // same. The other metric entries list only the spelled-out singular and plural.
                _weightUnits = new EntryCollection(StringComparer.OrdinalIgnoreCase)
                {
                    { "g", new[] { "gram", "grams" } },
                    { "kg", new[] { "kilogram", "kilograms" } },
                    { "hg", new[] { "hectogram", "hectograms" } },
                    { "dag", new[] { "decagram", "decagrams" } },
                    { "cg", new[] { "centigram", "centigrams" } },
                    { "dg", new[] { "decigram", "decigrams" } },
                    { "mg", new[] { "milligram", "milligrams" } },
                    { "µg", new[] { "microgram", "micrograms", "mcg", "µg" } },
                    { "ng", new[] { "nanogram", "nanograms" } },
                    { "t", new[] { "t", "tonne" } },
                    { "Short___Tons", new[] { "ton", "tons" } },
                    { "Stones", new[] { "st", "stone" } }
                };
                // Ordered once after all twelve entries are added, completing the same build,
                // order and cache sequence used by the other ordered getters.
                _weightUnits.OrderByEntryLength();
            }
            return _weightUnits;
        }
    }
}
