using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Melrono.Bot.Oscova;
using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Utilities;

/// <summary>
/// String table of the recognizers kept in their obfuscated form. An id is the string's byte offset XOR 6615
/// in the original length-prefixed table; the countries are the ISO 3166-1 short names.
/// </summary>
internal static class iy
{
    private static readonly Dictionary<int, string> _strings = new Dictionary<int, string>
    {
        [121] = "|",
        [2127] = Sys.Country,
        [2257] = Sys.Currency,
        [2378] = Sys.Number,
        [2385] = Sys.Time,
        [2392] = Sys.DateTime,
        [2431] = Sys.Ordinal,
        [2464] = Sys.Month,
        [2486] = Sys.Date,
        [2493] = Sys.Day,
        [2971] = Sys.CurrencyName,
        [6335] = "{0}.Type:{1}",
        [8618] = @"(?<![\w.,])(?:(?<unit>{1})\s?(?<amount>{0})|(?<amount>{0})\s?(?<unit>{1}))(?![^\W\d_])(?!(?<=[^\W_])\d)",
        [9261] = "Afghanistan", [9521] = "Peru", [9728] = "Cambodia", [9747] = "Burundi",
        [9755] = "Cabo Verde", [9767] = "Cayman Islands", [9768] = "Central African Republic",
        [9783] = "Cameroon", [9790] = "Canada", [9803] = "Brunei Darussalam", [9824] = "Burkina Faso",
        [9849] = "Bulgaria", [9864] = "Botswana", [9887] = "Bosnia and Herzegovina", [9889] = "Brazil",
        [9898] = "British Indian Ocean Territory", [9919] = "Bouvet Island", [9928] = "Bolivia",
        [9968] = "Bonaire, Sint Eustatius and Saba", [9989] = "Belarus", [9997] = "Belgium",
        [10014] = "Barbados", [10016] = "Bhutan", [10025] = "Bolivia (Plurinational State of)",
        [10037] = "Belize", [10040] = "Bermuda", [10046] = "Benin", [10054] = "Australia",
        [10060] = "Austria", [10068] = "Armenia", [10076] = "Aruba", [10081] = "Bahrain",
        [10089] = "Bangladesh", [10100] = "Azerbaijan", [10105] = "Bahamas", [10118] = "Anguilla",
        [10125] = "Antarctica", [10133] = "Andorra", [10141] = "Angola", [10158] = "Argentina",
        [10162] = "Antigua and Barbuda", [10178] = "Aland Islands", [10193] = "Åland Islands",
        [10212] = "American Samoa", [10228] = "Albania", [10236] = "Algeria",
        [20487] = "British Virgin Islands", [20522] = "US Virgin Islands",
        [20528] = "Virgin Islands (U.S.)", [20566] = "Venezuela (Bolivarian Republic of)",
        [20576] = "Virgin Islands (British)", [20595] = "Venezuela", [20601] = "Viet Nam",
        [20630] = "United States Minor Outlying Islands", [20654] = "Vanuatu", [20657] = "Uruguay",
        [20665] = "Uzbekistan", [20677] = "United States of America", [20718] = "America",
        [20732] = "United States", [20746] = "United Kingdom of Great Britain and Northern Ireland",
        [20759] = "Ukraine", [20767] = "United Arab Emirates", [20814] = "Turks and Caicos Islands",
        [20818] = "Turkey", [20827] = "Turkmenistan", [20837] = "Tuvalu", [20846] = "Uganda",
        [20865] = "Togo", [20876] = "Tokelau", [20886] = "Thailand", [20893] = "Timor-Leste",
        [20906] = "Tunisia", [20916] = "Tonga", [20926] = "Trinidad and Tobago", [20942] = "Tajikistan",
        [20979] = "Tanzania, United Republic of",
        [21312] = @"{0}(?:\s|,)*{1}",
        [21331] = "{0}.Type:{1}OrdMon",
        [21345] = @"{0}(?:\s|,|of|at)*{1}",
        [21360] = "{0} {1}",
        [21368] = "MMMM d",
        [21385] = "{0}.Type:{1}NumMon",
        [21390] = Sys.TEMP,
        [21393] = "{0}.Type:{1}MonNum",
        [21414] = "{0}.Type:{1}MonOrd",
        [21464] = "Wallis and Futuna", [21473] = "Zambia", [21479] = "Yemen", [21482] = "Zimbabwe",
        [21494] = "Western Sahara", [22536] = "Greenland", [22543] = "Greece", [22551] = "Germany",
        [22553] = "Gibraltar", [22559] = "Ghana", [22566] = "Guadeloupe", [22571] = "Guam",
        [22590] = "Grenada", [22616] = "French Southern Territories", [22630] = "Gambia",
        [22639] = "Georgia", [22652] = "Gabon", [22667] = "Fiji", [22681] = "Faroe Islands",
        [22695] = "French Guiana", [22697] = "French Polynesia", [22710] = "Finland", [22718] = "France",
        [22734] = "Eritrea", [22736] = "Equatorial Guinea", [22757] = "Falkland Islands (Malvinas)",
        [22774] = "Estonia", [22782] = "Ethiopia", [22790] = "Dominica", [22797] = "Dominican Republic",
        [22807] = "Denmark", [22815] = "Djibouti", [22818] = "Egypt", [22828] = "El Salvador",
        [22842] = "Ecuador", [22862] = "Costa Rica", [22875] = "Cook Islands", [22886] = "Cyprus",
        [22895] = "Czechia", [22899] = "Croatia", [22907] = "Cuba", [22917] = "Colombia",
        [22924] = "Comoros", [22964] = "Congo", [22974] = "Congo (Democratic Republic of the)",
        [22986] = "Chile", [22991] = "Chad", [23021] = "Cocos (Keeling) Islands", [23028] = "China",
        [23038] = "Christmas Island", [23061] = "Macao",
        [23071] = "Macedonia (the former Yugoslav Republic of)", [23075] = "Madagascar", [23080] = "Malawi",
        [23110] = "Liberia", [23112] = "Liechtenstein", [23118] = "Libya", [23126] = "Lebanon",
        [23134] = "Lesotho", [23136] = "Luxembourg", [23162] = "Lithuania",
        [23182] = "Lao People's Democratic Republic", [23184] = "Kuwait", [23193] = "Kyrgyzstan",
        [23213] = "Latvia", [23253] = "Kiribati", [23260] = "Korea (Democratic People's Republic of)",
        [23268] = "Korea (Republic of)", [23298] = "Jamaica", [23306] = "Japan", [23320] = "Italy",
        [23327] = "Israel", [23334] = "Kazakhstan", [23339] = "Kenya", [23348] = "Jersey",
        [23357] = "Jordan", [23363] = "Iran (Islamic Republic of)", [23379] = "India",
        [23389] = "Indonesia", [23395] = "Ireland", [23403] = "Isle of Man", [23416] = "Iraq",
        [23439] = "Holy See", [23459] = "Hungary", [23467] = "Iceland", [23478] = "Honduras",
        [23485] = "Hong Kong", [23491] = "Guinea", [23500] = "Guinea-Bissau", [23510] = "Guatemala",
        [23516] = "Guernsey", [23521] = "Heard Island and McDonald Islands", [23527] = "Haiti",
        [23550] = "Guyana", [23564] = "Qatar", [23569] = "Portugal", [23576] = "Puerto Rico",
        [23595] = "Rwanda", [23606] = "Romania", [23614] = "Russian Federation",
        [23623] = "Papua New Guinea", [23646] = "Panama", [23649] = "Pitcairn", [23656] = "Poland",
        [23670] = "Paraguay", [23677] = "Philippines", [23693] = "Norway",
        [23702] = "Northern Mariana Islands", [23714] = "Palestine, State of", [23729] = "Pakistan",
        [23734] = "Oman", [23736] = "Palau", [23746] = "Nicaragua", [23752] = "Niger",
        [23774] = "New Zealand", [23781] = "Norfolk Island", [23794] = "Nigeria", [23802] = "Niue",
        [23812] = "Myanmar", [23820] = "Namibia", [23831] = "Morocco", [23839] = "Mozambique",
        [23852] = "New Caledonia", [23860] = "Nauru", [23864] = "Netherlands", [23870] = "Nepal",
        [23885] = "Monaco", [23891] = "Moldova (Republic of)", [23906] = "Montserrat", [23926] = "Mongolia",
        [23933] = "Montenegro", [23939] = "Mayotte", [23947] = "Mexico", [23965] = "Mauritius",
        [23988] = "Micronesia (Federated States of)", [24010] = "Malta", [24015] = "Mali",
        [24017] = "Malaysia", [24024] = "Maldives", [24035] = "Martinique", [24040] = "Mauritania",
        [24052] = "Marshall Islands", [24064] = "Sweden", [24073] = "Switzerland", [24090] = "Swaziland",
        [24104] = "Taiwan, Province of China", [24125] = "Syrian Arab Republic", [24128] = "Spain",
        [24138] = "Sri Lanka", [24156] = "South Sudan", [24161] = "Svalbard and Jan Mayen",
        [24176] = "Sudan", [24186] = "Suriname", [24198] = "South Africa",
        [24201] = "South Georgia and the South Sandwich Islands", [24222] = "Somalia",
        [24276] = "Singapore", [24282] = "Sint Maarten (Dutch part)", [24295] = "Slovenia",
        [24302] = "Solomon Islands", [24304] = "Slovakia", [24331] = "Senegal", [24344] = "Saudi Arabia",
        [24353] = "Sierra Leone", [24371] = "Serbia", [24380] = "Seychelles",
        [24400] = "Saint Vincent and the Grenadines", [24430] = "Sao Tome and Principe",
        [24441] = "San Marino", [24447] = "Samoa", [24453] = "Saint Martin (French part)",
        [24465] = "Saint Lucia", [24506] = "Saint Pierre and Miquelon",
        [24532] = "Saint Helena, Ascension and Tristan da Cunha", [24551] = "Saint Kitts and Nevis",
    };

    public static string cbq(int id) => _strings[id];
}

internal static class di
{
    /// <summary>
    /// Joins the entries (character references decoded, regex-escaped, longest first) with the separator.
    /// </summary>
    public static string axo(string separator, EntryCollection entries)
    {
        return string.Join(separator, entries.Select(entry => WebUtility.HtmlDecode(entry.Value))
            .OrderByDescending(value => value.Length).Select(Regex.Escape));
    }
}
