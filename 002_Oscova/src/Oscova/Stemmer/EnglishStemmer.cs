/*
 * Reduces an English word to its stem with the Porter steps, working on a char buffer. Stem
 * lowercases the word and hands words of three or more letters to a Porter instance. Inside it, k
 * indexes the last letter and j is the end of the stem that the last successful Ends found. Ends
 * has to run before Measure, SetTo or VowelInStem, because they read j. Each step either lowers k
 * or overwrites the tail in place.
 */
using Melrono.Bot.Oscova.Interfaces;

namespace Melrono.Bot.Oscova.Stemmer
{
    /// <summary>
    /// The Porter stemmer for English: "desiring" and "desire" both give "desir".
    /// </summary>
    public class EnglishStemmer : IStemmer
    {
        /// <summary>
        /// Replace stops at the first suffix the word ends with, so "ational" is tried before
        /// "tional" and "ation". Example: "relational" matches "ational" with stem "rel", which has
        /// measure 1, and becomes "relate".
        /// </summary>
        private static readonly string[][] Step2Suffixes =
        {
            new[] { "ational", "ate" }, new[] { "tional", "tion" }, new[] { "enci", "ence" }, new[] { "anci", "ance" },
            new[] { "izer", "ize" }, new[] { "bli", "ble" }, new[] { "alli", "al" }, new[] { "entli", "ent" },
            new[] { "eli", "e" }, new[] { "ousli", "ous" }, new[] { "ization", "ize" }, new[] { "ation", "ate" },
            new[] { "ator", "ate" }, new[] { "alism", "al" }, new[] { "iveness", "ive" }, new[] { "fulness", "ful" },
            new[] { "ousness", "ous" }, new[] { "aliti", "al" }, new[] { "iviti", "ive" }, new[] { "biliti", "ble" },
            new[] { "logi", "log" }
        };

        private static readonly string[][] Step3Suffixes =
        {
            new[] { "icate", "ic" }, new[] { "ative", "" }, new[] { "alize", "al" }, new[] { "iciti", "ic" },
            new[] { "ical", "ic" }, new[] { "ful", "" }, new[] { "ness", "" }
        };

        /// <summary>
        /// A suffix here is removed only when its stem has a measure above 1. "ement" comes before
        /// "ment" and "ent" because the first match ends the search.
        /// </summary>
        private static readonly string[] Step4Suffixes =
        {
            "al", "ance", "ence", "er", "ic", "able", "ible", "ant", "ement", "ment", "ent", "ion", "ou",
            "ism", "ate", "iti", "ous", "ive", "ize"
        };

        public string Stem(string word)
        {
            if (string.IsNullOrEmpty(word))
            {
                return word;
            }
            var lower = word.ToLowerInvariant();
            // Words of one or two letters are only lowercased.
            return lower.Length <= 2 ? lower : new Porter(lower).Stem();
        }

        /// <summary>
        /// One word being stemmed: the letters b[0..k], and j, the end of the stem before a found suffix.
        /// </summary>
        private sealed class Porter
        {
            private readonly char[] b;
            private int k;
            private int j;

            public Porter(string word)
            {
                b = new char[word.Length + 1];
                word.CopyTo(0, b, 0, word.Length);
                k = word.Length - 1;
            }

            public string Stem()
            {
                Step1ab();
                // Step1ab can cut a word to one letter (k = 0), and then the later steps are
                // skipped.
                if (k > 0)
                {
                    Step1c();
                    Replace(Step2Suffixes);
                    Replace(Step3Suffixes);
                    Step4();
                    Step5();
                }
                return new string(b, 0, k + 1);
            }

            private bool IsConsonant(int i)
            {
                switch (b[i])
                {
                    case 'a': case 'e': case 'i': case 'o': case 'u':
                        return false;
                    case 'y':
                        // A y is a consonant at the start of a word or after a vowel, and a vowel
                        // after a consonant: "toy" versus "by".
                        return i == 0 || !IsConsonant(i - 1);
                    default:
                        return true;
                }
            }

            /// <summary>
            /// The number of vowel-consonant sequences in b[0..j].
            /// </summary>
            private int Measure()
            {
                // Skips leading consonants, then counts each vowel run that is followed by a
                // consonant run, up to j.
                int n = 0;
                int i = 0;
                while (true)
                {
                    if (i > j) return n;
                    if (!IsConsonant(i)) break;
                    i++;
                }
                i++;
                while (true)
                {
                    while (true)
                    {
                        if (i > j) return n;
                        if (IsConsonant(i)) break;
                        i++;
                    }
                    i++;
                    n++;
                    while (true)
                    {
                        if (i > j) return n;
                        if (!IsConsonant(i)) break;
                        i++;
                    }
                    i++;
                }
            }

            private bool VowelInStem()
            {
                for (int i = 0; i <= j; i++)
                {
                    if (!IsConsonant(i)) return true;
                }
                return false;
            }

            private bool DoubleConsonant(int i) => i >= 1 && b[i] == b[i - 1] && IsConsonant(i);

            /// <summary>
            /// True when b[i-2..i] is consonant-vowel-consonant and the last is not w, x or y.
            /// </summary>
            private bool Cvc(int i)
            {
                // Used to restore an e: "hoping" loses "ing", and "hop" has measure 1 and this
                // shape, so it becomes "hope".
                if (i < 2 || !IsConsonant(i) || IsConsonant(i - 1) || !IsConsonant(i - 2)) return false;
                return b[i] != 'w' && b[i] != 'x' && b[i] != 'y';
            }

            private bool Ends(string s)
            {
                int length = s.Length;
                // On a match, j becomes the index before the suffix, or -1 when the suffix is the
                // whole word.
                if (length > k + 1) return false;
                for (int i = 0; i < length; i++)
                {
                    if (b[k - length + 1 + i] != s[i]) return false;
                }
                j = k - length;
                return true;
            }

            private void SetTo(string s)
            {
                for (int i = 0; i < s.Length; i++)
                {
                    b[j + 1 + i] = s[i];
                }
                k = j + s.Length;
            }

            private void Replace(string[][] suffixes)
            {
                foreach (var suffix in suffixes)
                {
                    // The first suffix that matches ends the search even when its stem has measure
                    // 0 and nothing is replaced.
                    if (Ends(suffix[0]))
                    {
                        if (Measure() > 0) SetTo(suffix[1]);
                        return;
                    }
                }
            }

            private void Step1ab()
            {
                // "caresses" becomes "caress", "ponies" becomes "poni" and "cats" becomes "cat",
                // but a final "ss" is kept.
                if (b[k] == 's')
                {
                    if (Ends("sses")) k -= 2;
                    else if (Ends("ies")) SetTo("i");
                    else if (b[k - 1] != 's') k--;
                }
                if (Ends("eed"))
                {
                    // "agreed" becomes "agree", while "feed" stays because "f" has measure 0.
                    // Because of the else, "ed" is never stripped from a word ending in "eed".
                    if (Measure() > 0) k--;
                }
                else if ((Ends("ed") || Ends("ing")) && VowelInStem())
                {
                    // "ed" and "ing" are removed only when the stem has a vowel, so "sing" stays.
                    k = j;
                    if (Ends("at")) SetTo("ate");
                    else if (Ends("bl")) SetTo("ble");
                    else if (Ends("iz")) SetTo("ize");
                    else if (DoubleConsonant(k))
                    {
                        // A doubled consonant is undone except for l, s and z: "hopping" becomes
                        // "hop", but "falling" stays "fall".
                        if (b[k] != 'l' && b[k] != 's' && b[k] != 'z') k--;
                    }
                    else if (Measure() == 1 && Cvc(k))
                    {
                        SetTo("e");
                    }
                }
            }

            private void Step1c()
            {
                // "happy" becomes "happi", while "sky" keeps its y because "sk" has no vowel.
                if (Ends("y") && VowelInStem()) b[k] = 'i';
            }

            private void Step4()
            {
                foreach (var suffix in Step4Suffixes)
                {
                    // "ion" is removed only after s or t, so "adoption" becomes "adopt" but
                    // "onion" keeps it.
                    if (Ends(suffix) && (suffix != "ion" || (j >= 0 && (b[j] == 's' || b[j] == 't'))))
                    {
                        // "adjustment" ends in "ment" and its stem "adjust" has measure 2, so it
                        // becomes "adjust".
                        if (Measure() > 1) k = j;
                        return;
                    }
                }
            }

            private void Step5()
            {
                // The whole word is measured here. "probate" (measure 2) loses its e; "rate"
                // (measure 1, ending "rat") keeps it.
                j = k;
                if (b[k] == 'e')
                {
                    int m = Measure();
                    if (m > 1 || (m == 1 && !Cvc(k - 1))) k--;
                }
                // A final "ll" loses one l when the measure is above 1: "controll" becomes
                // "control".
                if (b[k] == 'l' && DoubleConsonant(k) && Measure() > 1) k--;
            }
        }
    }
}
