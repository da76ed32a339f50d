/*
 * Stores example patterns and ranks them against user input. Add gives each pattern a marker,
 * records the pattern-to-marker mapping with case-insensitive keys, and reserves the marker in
 * bot.UsedMarkers. GetSuggestion scores every stored example with bot.SearchEngine, keeps those
 * that reach the threshold, and returns the best ones, highest score first. It raises the bot's
 * suggesting event and records the elapsed time in the bot's stats.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Melrono.Bot.Siml.Events;
using Melrono.Bot.Siml.Interfaces;
using Melrono.Bot.Siml.Performance;
using Melrono.Bot.Siml.SalienceFormatters;
using Melrono.Bot.Siml.Search;
using Melrono.Utilities;

namespace Melrono.Bot.Siml.Collections {
  public class ExampleCollection : ICollection<ExampleItem> {
    readonly Dictionary<string, string> mappings;
    readonly List<ExampleItem> list;
    readonly SimlBot bot;

    ISuggestionFormatter suggestionFormatter;

    public ExampleCollection(SimlBot bot) {
      this.bot = bot;
      mappings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
      list = new List<ExampleItem>();
      SuggestionFormatter = new DefaultSuggestionFormatter();
    }

    /// <summary>
    /// Reuses the marker already mapped to this pattern, matched case-insensitively; otherwise it
    /// takes a fresh one from Utility.Text.GetMarker.
    /// </summary>
    internal string GetPatternMarker(string s) {
      string marker;

      return mappings.TryGetValue(s, out marker) ? marker : Utility.Text.GetMarker();
    }

    public Suggestion GetSuggestion(ChatRequest request) {
      SearchQuery searchQuery = new SearchQuery(request, request.UserMessage);
      return GetSuggestion(searchQuery);
    }

    public Suggestion GetSuggestion(SearchQuery searchQuery) {
      var sw = PerformanceWatch.Start();

      var results = new List<ExampleResult>();
      double threshold = searchQuery.BaseScore;
      // softening threshold for search.
      if(searchQuery.Mode == SearchMode.Soft) {
        // Soft mode accepts weaker matches: a BaseScore of 0.5 becomes a threshold of 0.3.
        threshold *= 0.6; 
      }

      foreach(ExampleItem pattern in list) {
        SearchResult result = bot.SearchEngine.GetSearchResult(searchQuery, pattern);
        // Written as a negation so that NaN, which fails every comparison, is skipped rather than
        // kept.
        if(!(result.Score >= threshold)) { // a pattern with no words scores NaN
          continue;
        }

        ExampleResult item = new ExampleResult(result, pattern);
        results.Add(item);
      }

      // OrderByDescending is a stable sort, so examples with equal scores stay in insertion order.
      var sortedResult = results.OrderByDescending(s => s.Score);

      Suggestion suggestion = new Suggestion();
      // If fewer results than MaxCount pass the threshold, all of them are kept.
      suggestion.AddRange(sortedResult.Take(searchQuery.MaxCount));
      bot.OnSuggesting(new SuggestingEventArgs(searchQuery, suggestion));

      // The timing is taken after the event handlers have run, so their time is included.
      searchQuery.Request.Bot.Stats.RegisterSuggestionTime(sw.TotalMilliseconds);
      return suggestion;
    }

    public ISuggestionFormatter SuggestionFormatter {
      get {
        return suggestionFormatter;
      }
      set {
        suggestionFormatter = value;
      }
    }

    #region Implementation of IEnumerator

    public IEnumerator<ExampleItem> GetEnumerator() {
      return list.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator() {
      return GetEnumerator();
    }

    #endregion

    #region Implementation of ICollection<IExample>

    /// <summary>
    /// When StoreExamples is off, nothing is recorded, vocabulary included. A pattern that is
    /// already mapped, or whose marker is already in use, is not listed, but its word tokens still
    /// go to the vocabulary.
    /// </summary>
    public void Add(ExampleItem item, bool addVocabulary) {
      if(!bot.Configuration.StoreExamples) {
        return;
      }
      // The marker is assigned before the duplicate check, so even an item that is not stored
      // carries one.
      item.Marker = GetPatternMarker(item.Pattern);
      if(!mappings.ContainsKey(item.Pattern) && !bot.UsedMarkers.Contains(item.Marker)) {
        mappings.Add(item.Pattern, item.Marker);
        list.Add(item);
        bot.UsedMarkers.Add(item.Marker);
      }
      if(!addVocabulary) {
        return;
      }
      foreach(var token in item.Tokens) {
        if(token.Type == SearchTokenType.Word || token.Type == SearchTokenType.PriorityWord) {
          bot.Vocabulary.Add(token.Value);
        }
      }
    }

    public void Add(ExampleItem item) {
      Add(item, true);
    }

    /// <summary>
    /// Markers reserved in bot.UsedMarkers are left in place.
    /// </summary>
    public void Clear() {
      mappings.Clear();
      list.Clear();
    }

    public bool Contains(ExampleItem item) {
      return list.Contains(item);
    }

    /// <summary>
    /// Looks up by pattern text, ignoring case, rather than by item instance.
    /// </summary>
    public bool Contains(string examplePattern) {
      return mappings.ContainsKey(examplePattern);
    }

    public void CopyTo(ExampleItem[] array, int arrayIndex) {
      list.CopyTo(array, arrayIndex);
    }

    /// <summary>
    /// The loop body returns on its first pass, so it acts as an if. The result reports only
    /// whether the pattern was mapped, and the marker stays in bot.UsedMarkers.
    /// </summary>
    public bool Remove(ExampleItem item) {
      while(mappings.ContainsKey(item.Pattern)) {
        mappings.Remove(item.Pattern);
        list.Remove(item);
        return true;
      }
      return false;
    }

    public int Count {
      get {
        return list.Count;
      }
    }

    public bool IsReadOnly {
      get {
        return false;
      }
    }

    #endregion
  }

}
