/*
 * Sets up English for the en-US culture. It fixes the characters treated as punctuation and
 * assigns the normalizer, tokenizer, detokenizer, stemmer and stop-word set that process English
 * text. All of these are assigned once in the constructor. The normalizer is the one component
 * handed this language instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Melrono.Bot.Oscova.Interfaces;

namespace Melrono.Bot.Oscova.Languages.English
{
    public class EnglishLanguage : Language
    {
        public EnglishLanguage() : base(new CultureInfo("en-US"))
        {
            // Only these five characters count as punctuation for English.
            Punctuations = new char[]
            {
                '.', '?', '!', ';', ','
            };

            // Punctuations is already assigned at this point, so it is set by the time the
            // normalizer receives this instance.
            this.Normalizer = new EnglishNormalizer(this);
            this.Tokenizer = new EnglishTokenizer();
            this.Detokenizer = new EnglishDetokenizer();
            this.Stemmer = new Stemmer.EnglishStemmer();
            // The set compares with OrdinalIgnoreCase, so "The" and "THE" both match "the". It
            // holds stemmed forms such as "desir" alongside unstemmed ones such as "desiring", so
            // a lookup succeeds whether or not the word was stemmed first.
            this.StopWords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            {
                //Stem stop words.
                "desir", "yourself", "been", "wouldn't", "off", "shouldn't", "my", "with", "is", "isn't",
                "can't", "d", "t", "deserving", "those", "her", "himself", "just", "i'm", "them",
                "about", "you're", "and", "yours", "at", "from", "has", "to", "won't", "so",
                "couldn't", "ourselves", "i've", "youll", "few", "shouldn", "where", "our", "re", "an",
                "ours", "in", "wouldn", "ain", "same", "we've", "was", "that", "herself", "but",
                "who",
                
                // Original words.
                "desiring", "yourselves", "being", "didn", "below", "had", "on", "there", "am", "aren't",
                "doesn't", "doing", "ain't", "needing", "all", "hasn't", "isn", "weren't", "some",
                "these", "by", "this", "the", "while", "you've", "or", "requiring", "it's",
                "which", "when", "we're", "you'd", "mightn't", "a", "not", "would",
                "we'd", "she's", "because", "s", "aren", "weren", "nor", "how", "mightn", "you re",
                "during", "i'd", "ll", "haven't", "wasn", "hadn't", "needn't", "shan", "should've",
                "between", "wants", "its", "their", "then", "other", "than", "of", "needs", "land",
                "he's", "only", "into"
            };
        }
    }
}
