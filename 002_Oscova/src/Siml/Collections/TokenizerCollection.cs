/*
 * Holds an ordered list of tokenizers built from splitter XML and runs them as a chain, each
 * tokenizer splitting the pieces produced by the one before it. When the list is empty and the bot
 * has a parent with parent splitters enabled, tokenizing is handed to the parent's collection
 * instead. Splitting time is reported to the bot's statistics after the chain runs.
 */
using System;
using System.Xml.Linq;
using System.Collections;
using System.Collections.Generic;
using Melrono.Bot.Siml.Interfaces;

namespace Melrono.Bot.Siml.Collections
{
    public class TokenizerCollection : ICollection<ITokenizer>
    {
        internal readonly List<ITokenizer> _list;
        private readonly SimlBot _bot;

        /// <summary>
        /// Returns the values of Text tokenizers only, in list order; Word and Regex entries,
        /// including one made from the nospace attribute, are left out.
        /// </summary>
        internal List<string> NoSpaceSplitters
        {
            get
            {
                var list = new List<string>();
                foreach (var item in _list)
                {
                    if (item.Type == TokenizerType.Text)
                    {
                        list.Add(item.Value);
                    }
                }
                return list;
            }
        }

        public TokenizerCollection(SimlBot mainBot)
        {
            _bot = mainBot;
            _list = new List<ITokenizer>();
        }

        public IEnumerator<ITokenizer> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(ITokenizer item)
        {
            _list.Add(item);
        }

        /// <summary>
        /// The nospace attribute is added first as a Regex tokenizer, then each text, word or regex
        /// child in document order; other child names are ignored. An exception is logged, and
        /// tokenizers added before it stay in the list.
        /// </summary>
        public void Add(XElement splitterElement)
        {
            try
            {
                var nosplit = splitterElement.Attribute("nospace");
                if (nosplit != null)
                {
                    var splitter = new Tokenizer(TokenizerType.Regex, nosplit.Value);
                    _list.Add(splitter);
                }
                foreach (var element in splitterElement.Elements())
                {
                    if (element.Name == "text")
                    {
                        var splitter = new Tokenizer(TokenizerType.Text, element.Value);
                        _list.Add(splitter);
                    }
                    else if (element.Name == "word")
                    {
                        var splitter = new Tokenizer(TokenizerType.Word, element.Value);
                        _list.Add(splitter);
                    }
                    else if (element.Name == "regex")
                    {
                        var splitter = new Tokenizer(TokenizerType.Regex, element.Value);
                        _list.Add(splitter);
                    }
                }
            }
            catch (Exception e)
            {
                SimlBot.Logger.Error(e);
            }
        }

        public void Clear()
        {
            _list.Clear();
        }

        public bool Contains(ITokenizer item)
        {
            return _list.Contains(item);
        }

        public void CopyTo(ITokenizer[] array, int arrayIndex)
        {
            _list.CopyTo(array, arrayIndex);
        }

        public bool Remove(ITokenizer item)
        {
            return _list.Remove(item);
        }

        public int Count => _list.Count;

        public bool IsReadOnly => false;

        internal List<string> Tokenize(string s )
        {
            var watcher = Performance.PerformanceWatch.Start();
            // Delegating returns the parent's result directly, so no splitting time is registered
            // here for that call.
            if (_list.Count == 0 && _bot.HasParent && _bot.Configuration.UseParentSplitters)
            {
                return this._bot.Parent.Tokenizers.Tokenize(s);
            }
            var parts = new List<string> { s };

            // Order matters: with a Text "," tokenizer followed by a Word "and", "a, b and c"
            // becomes "a", "b and c" and then "a", "b", "c".
            foreach (var splitter in _list)
            {
                parts = splitter.Tokenize(parts);
            }
            _bot.Stats.RegisterSplittingTime(watcher.TotalMilliseconds);
            return parts;
        }
    }
}
