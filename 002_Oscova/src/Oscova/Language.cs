using System;
using System.Collections.Generic;
using System.Globalization;

using Melrono.Bot.Common.Collections;
using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Interfaces;
using Melrono.Oryzer.TextRepresentation;
using Melrono.Utilities.Components;
using Melrono.WordNet;

namespace Melrono.Bot.Oscova
{
    /// <summary>
    /// Represents language and localization properties.
    /// </summary>
    public class Language : ViewModelBase
    {
        private CultureInfo _culture;
        private char[] _punctuations;
        private INormalizer _normalizer;
        private ITokenizer _tokenizer;
        private IDetokenizer _detokenizer;
        private IStemmer _stemmer;
        private FilterCollection _filters;
        private HashSet<string> _stopWords;
        /// <summary>
        /// These three are readonly, so each property always returns the instance made in the
        /// constructor.
        /// </summary>
        private readonly VectorVocabulary _vectorVocabulary;
        private readonly WordCollection _allWords;
        private readonly WordNetEngine _wordNetEngine;


        /// <summary>
        /// Initializes an instance of <see cref="Language"/> with the specified culture.
        /// </summary>
        protected Language(CultureInfo cultureInfo)
        {
            // Normalizer, Tokenizer, Detokenizer and Stemmer are not set here and stay null until
            // a subclass or caller assigns them.
            Culture = cultureInfo;
            // An empty array rather than null, so Punctuations can be enumerated without a null
            // check.
            Punctuations = new char[] { };
            // Replacing the collection is limited to subclasses, since the setter is protected.
            Filters = new FilterCollection();
            // Passes this while WordNet and WordVectors are still null, since those fields are
            // assigned on the following lines.
            _allWords = new WordCollection(this);
            // Ordinal and case-insensitive, so "Stop" and "stop" are one entry. A set assigned
            // later through StopWords keeps its own comparer instead.
            StopWords = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            _wordNetEngine = new WordNetEngine();
            _vectorVocabulary = new VectorVocabulary();
        }

        /// <summary>
        /// Gets the word vector vocabulary.
        /// </summary>
        public VectorVocabulary WordVectors => _vectorVocabulary;

        /// <summary>
        /// Gets the vocabulary of words.
        /// </summary>
        public WordCollection Vocabulary => _allWords;

        /// <summary>
        /// Gets the word net engine.
        /// </summary>
        public WordNetEngine WordNet => _wordNetEngine;

        /// <summary>
        /// Gets or sets the culture. e.g: <c>en-GB</c>
        /// </summary>
        public CultureInfo Culture
        {
            get => _culture;
            set
            {
                // Raises the change notification on every assignment, even of null or the same
                // value.
                _culture = value;
                OnPropertyChanged(nameof(Culture));
            }
        }

        /// <summary>
        /// Gets punctuations used in sentences.
        /// </summary>
        public char[] Punctuations
        {
            get => _punctuations;
            set
            {
                _punctuations = value;
                OnPropertyChanged(nameof(Punctuations));
            }
        }

        /// <summary>
        /// Gets the filters applied over text.
        /// </summary>
        public FilterCollection Filters
        {
            get => _filters;
            protected set
            {
                _filters = value;
                OnPropertyChanged(nameof(Filters));
            }
        }

        /// <summary>
        /// Gets a <see cref="INormalizer"/> for normalization of raw text input.
        /// </summary>
        public INormalizer Normalizer
        {
            get => _normalizer;
            set
            {
                _normalizer = value;
                OnPropertyChanged(nameof(Normalizer));
            }
        }

        /// <summary>
        /// Gets the tokenizer. A <see cref="ITokenizer"/> that splits a sentence into tokens.
        /// </summary>
        public ITokenizer Tokenizer
        {
            get => _tokenizer;
            set
            {
                _tokenizer = value;
                OnPropertyChanged(nameof(Tokenizer));
            }
        }

        /// <summary>
        /// Gets the detokenizer. A <see cref="IDetokenizer"/> that handles reforming tokens back into sentence.
        /// </summary>
        public IDetokenizer Detokenizer
        {
            get => _detokenizer;
            set
            {
                _detokenizer = value;
                OnPropertyChanged(nameof(Detokenizer));
            }
        }

        /// <summary>
        /// Gets the stemmer which reduces word into its stem form. A <see cref="IStemmer"/>.
        /// </summary>
        public IStemmer Stemmer
        {
            get => _stemmer;
            set
            {
                _stemmer = value;
                OnPropertyChanged(nameof(Stemmer));
            }
        }

        /// <summary>
        /// Gets stopwords in string format.
        /// </summary>
        public HashSet<string> StopWords
        {
            get => _stopWords;
            set
            {
                _stopWords = value;
                OnPropertyChanged(nameof(StopWords));
            }
        }
    }
}
