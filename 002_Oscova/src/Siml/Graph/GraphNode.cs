/*
 * Builds and searches a tree of pattern tokens. Each node maps the next token key to a child node,
 * and the end of a path holds a BotResponse. SavePath walks a ResponseTree token by token, reusing
 * children or creating them. It also records special children (regex, set, limited wildcard,
 * partial-word, condition and script) as Next entries in the parent's Script, so they are tried by
 * rule as well as by key. Evaluate walks a QueryTree the same way, trying each kind of child in a
 * fixed order and returning an empty response from a branch that fails, so the caller tries the
 * next option. On the path that succeeds, the helpers push wildcard captures into the QueryTree's
 * match lists and push keys into its SearchSequence. The request's SelectedNode tracks visited
 * nodes, and exceptions are logged and turned into an empty result.
 */
using Melrono.Bot.Siml.Extensions;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Melrono.Utilities;

namespace Melrono.Bot.Siml.Graph
{
    public sealed class GraphNode
    {
        /// <summary>
        /// Keys compare with OrdinalIgnoreCase, so "Hello" and "hello" reach the same child both
        /// when saving and when matching.
        /// </summary>
        private readonly Dictionary<string, GraphNode> _children;
        /// <summary>
        /// Stays null until SavePath adds the first special child. Every Evaluate helper checks it
        /// for null before enumerating its Next entries.
        /// </summary>
        private Script _script;
        private BotResponse _response;
        /// <summary>
        /// Link to the parent node, set when SavePath creates the child. Delete uses it to unhook
        /// empty leaves and walk upward.
        /// </summary>
        private GraphNode _previous;
        private string _keyword;
        public Dictionary<string, GraphNode> Children => _children;

        internal Script Script
        {
            get { return _script; }
            set { _script = value; }
        }

        public BotResponse Response
        {
            get { return _response; }
            private set { _response = value; }
        }

        internal GraphNode Previous
        {
            get { return _previous; }
            set { _previous = value; }
        }

        public string Keyword
        {
            get { return _keyword; }
            set { _keyword = value; }
        }

        /// <summary>
        /// A new node has an empty keyword and BotResponse.Empty. Evaluate and Delete test that
        /// value to tell whether a node ends a stored pattern.
        /// </summary>
        internal GraphNode()
        {
            _children = new Dictionary<string, GraphNode>(StringComparer.OrdinalIgnoreCase);
            Keyword = string.Empty;
            Response = BotResponse.Empty;
        }

        /// <summary>
        /// Recursive insert: each call takes the tree's current token, moves to the matching child
        /// and recurses on the tree returned by RemoveLastToken, until the tree is parsed. The node
        /// reached at that point stores the model response.
        /// </summary>
        internal void SavePath(ResponseTree tree, SimlBot bot)
        {
            try
            {
                // The path is fully consumed, so this node is the end of the pattern.
                if (tree.IsParsed)
                {
                    bool keepSafe;
                    // A node that already has a response keeps it unless the bot setting keep_safe
                    // parses as true. For example, the value "True" lets a later pattern with the
                    // same path replace the earlier response, while "false", or any text that does
                    // not parse, makes the later one get ignored.
                    if (!(bool.TryParse(bot.Settings["keep_safe"].Value, out keepSafe) && keepSafe))
                    {
                        if (Response != BotResponse.Empty)
                        {
                            return;
                        }
                    }

                    Response = tree.ModelResponse;
                    // The node that received the response is added to the bot's RootGraphNodes
                    // collection.
                    bot.RootGraphNodes.Add(this);
                    return;
                }

                GraphNode node;
                // An existing child is reused, so patterns that share a prefix share the nodes for
                // that prefix.
                if (Children.TryGetValue(tree.Token.Key, out node))
                {
                    var vocabulary = bot.Vocabulary;
                    var keyword = node.Keyword;
                    if (vocabulary[keyword] != null) vocabulary.Add(keyword);
                    node.SavePath(tree.RemoveLastToken(), bot);
                }
                else
                {
                    // Creates the Script lazily, only for the branches that need to register a
                    // Next entry.
                    Action action = delegate
                    {
                        if (Script == null)
                        {
                            Script = new Script();
                        }
                    };

                    // Previous is set here so that Delete can later remove this child from the
                    // parent.
                    var newNode = new GraphNode
                    {
                        Previous = this,
                        Keyword = tree.Token.Key
                    };

                    // Pattern words are sorted by prefix in a fixed order, and the first test that
                    // matches decides how the child is reached during Evaluate. Words with no
                    // special prefix fall through to the vocabulary.
                    if (tree.Token.Type == TokenType.PatternWord)
                    {
                        if (newNode.Keyword.StartsWith(Symbols.Regex))
                        {
                            action.Invoke();
                            // The regex symbol is removed, and the remaining text is the
                            // expression that EvaluateRegexPath later looks up through the bot's
                            // RegularExpressions.
                            var condition = newNode.Keyword.Replace(Symbols.Regex, string.Empty);
                            Script.Add(new Next(NextPathType.Regex, condition, newNode));
                        }
                        else if (newNode.Keyword.StartsWith(Symbols.AnyTokenRanged) || newNode.Keyword.StartsWith(Symbols.AnyTokenRangedUnderscore))
                        {
                            action.Invoke();
                            // Square brackets are trimmed from both ends. What remains is the set
                            // key passed to Sets.GetMatchString while matching.
                            var condition = newNode.Keyword.Trim('[', ']');
                            Script.Add(new Next(NextPathType.Set, condition, newNode));
                        }
                        else if (newNode.Keyword.StartsWith(Symbols.ZeroOrOne) && newNode.Keyword.Length > 1)
                        {
                            // The Length > 1 guard lets a bare wildcard symbol skip the
                            // limited-path registration. Such a child is still added to Children
                            // below and is then reached by an exact-key lookup in
                            // EvaluateZeroOrMorePath or EvaluateZeroOrMoreHashPath.
                            AddLimitedPath(Symbols.ZeroOrOne, newNode, NextPathType.ZeroOrOne,
                                NextPathType.ZeroOrOneRanged);
                        }
                        else if (newNode.Keyword.StartsWith(Symbols.ZeroOrMore) && newNode.Keyword.Length > 1)
                        {
                            AddLimitedPath(Symbols.ZeroOrMore, newNode, NextPathType.ZeroOrMore,
                                NextPathType.ZeroOrMoreRanged);
                        }
                        else if (newNode.Keyword.StartsWith(Symbols.ZeroOrOneHash) && newNode.Keyword.Length > 1)
                        {
                            AddLimitedPath(Symbols.ZeroOrOneHash, newNode, NextPathType.ZeroOrOneHash,
                                NextPathType.ZeroOrOneHashRanged);
                        }
                        else if (newNode.Keyword.StartsWith(Symbols.ZeroOrMoreHash) && newNode.Keyword.Length > 1)
                        {
                            AddLimitedPath(Symbols.ZeroOrMoreHash, newNode, NextPathType.ZeroOrMoreHash,
                                NextPathType.ZeroOrMoreHashRanged);
                        }
                        else if (newNode.Keyword.StartsWith(Symbols.Illegal) && newNode.Keyword.Length > 1)
                        {
                            // Trim removes '-' characters from both ends. The stored text must
                            // then appear at the end of a token for IllegalStart, or at its start
                            // for IllegalEnd.
                            action.Invoke();
                            var thatSequence = newNode.Keyword.Trim('-');
                            Script.Add(new Next(NextPathType.IllegalStart, thatSequence, newNode));
                        }
                        else if (newNode.Keyword.EndsWith(Symbols.Illegal) && newNode.Keyword.Length > 1)
                        {
                            action.Invoke();
                            var thatSequence = newNode.Keyword.Trim('-');
                            Script.Add(new Next(NextPathType.IllegalEnd, thatSequence, newNode));
                        }
                        else
                        {
                            // Only plain words go into the bot vocabulary. Wildcards, sets,
                            // regexes and partial-word markers do not.
                            bot.Vocabulary.Add(newNode.Keyword);
                        }
                    }
                    else if (tree.Token.Type == TokenType.ConditionElement)
                    {
                        action.Invoke();
                        Script.Add(new Next(NextPathType.Condition, XElement.Parse(newNode.Keyword), newNode));
                    }
                    else if (tree.Token.Type == TokenType.ScriptElement)
                    {
                        action.Invoke();
                        Script.Add(new Next(NextPathType.Script, XElement.Parse(newNode.Keyword), newNode));
                    }

                    // The rest of the path is saved below the new node before the node is attached
                    // to Children. Each recursive call catches its own exceptions, so the attach
                    // still happens when a deeper step fails.
                    newNode.SavePath(tree.RemoveLastToken(), bot);
                    // Add cannot meet a duplicate key here, because the TryGetValue check above
                    // has already handled existing keys, including keys that differ only by case.
                    Children.Add(newNode.Keyword, newNode);
                }
            }
            catch (Exception e)
            {
                SimlBot.Logger.Error(e);
            }
        }

        public bool HasChildren
        {
            // Counts every child, including the special ones, because SavePath adds all new nodes
            // to Children as well as to Script.
            get { return Children.Count > 0; }
        }

        /// <summary>
        /// Matches the rest of pathTree against the subtree under this node, and returns the first
        /// non-empty response found. Options are tried in priority order: priority word, condition,
        /// script, zero-or-more hash, zero-or-more, exact keyword, set, regex, partial words,
        /// zero-or-one hash, blank, and zero-or-one. After those, this node may itself absorb the
        /// token when it is a wildcard node. wildCard collects the tokens that this node's own
        /// wildcard absorbs.
        /// </summary>
        public BotResponse Evaluate(ChatRequest request, QueryTree pathTree, Wildcard wildCard)
        {
            try
            {
                // Once the request's time budget is spent, every pending branch returns empty and
                // the search unwinds without a match.
                if (request.OperationWatch.HasTimedOut()) return BotResponse.Empty;

                // A leaf with input still left answers with its stored response, which may be
                // empty. The current token is recorded first: as a concept and a previous-query
                // match for a previous word, or as part of the wildcard for a pattern word.
                if (!HasChildren && !pathTree.IsParsed)
                {
                    switch (pathTree.Token.Type)
                    {
                        case TokenType.PreviousWord:
                            pathTree.ConceptMatchList.Insert(0, Response.Concept);
                            pathTree.PreviousMatchList.Insert(0, pathTree.Previous);
                            break;
                        case TokenType.PatternWord:
                            wildCard.Add(pathTree.Token.Key);
                            break;
                    }

                    request.SelectedNode.AddVisitedNode(this);
                    return Response;
                }
                // All tokens are consumed, so this node's own response is the answer. An empty
                // response tells the caller to try its next option.
                if (pathTree.IsParsed)
                {
                    request.SelectedNode.AddVisitedNode(this);
                    return Response;
                }

                // Computed once and shared by every helper that consumes exactly the current
                // token. Set, regex, condition and script paths build their own trees instead.
                var nextTree = pathTree.RemoveLastToken();

                if (pathTree.Token.Type == TokenType.PatternWord)
                {
                    // The priority-word variant of the current key is tried first, before any
                    // wildcard can claim the token.
                    var stringMatchKey = Symbols.PriorityWord + pathTree.Token.Key;
                    var result = EvaluateWildcardPath(request, stringMatchKey, pathTree, nextTree);
                    if (!result.IsEmpty)
                    {
                        return result;
                    }
                }

                // Condition and script children jump to another related query instead of consuming
                // the current token, which lets them act as guards placed anywhere in a pattern.
                var conditionPath = EvaluateConditionPath(request, pathTree);
                if (!conditionPath.IsEmpty)
                {
                    return conditionPath;
                }

                var scriptPath = EvaluateScriptPath(request, pathTree);
                if (!scriptPath.IsEmpty)
                {
                    return scriptPath;
                }

                // The zero-or-more options come before the exact keyword here. The zero-or-one and
                // blank options come after set, regex and partial-word matches.
                var zeroOrMoreHashPath =
                    EvaluateZeroOrMoreHashPath(request, Symbols.ZeroOrMoreHash, pathTree, nextTree);
                if (!zeroOrMoreHashPath.IsEmpty)
                {
                    return zeroOrMoreHashPath;
                }

                var zeroOrMorePath =
                    EvaluateZeroOrMorePath(request, Symbols.ZeroOrMore, pathTree, nextTree);
                if (!zeroOrMorePath.IsEmpty)
                {
                    return zeroOrMorePath;
                }

                // Plain exact match of the current token against a child key, case-insensitively.
                var keywordResult = EvaluateWildcardPath(request, pathTree.Token.Key, pathTree, nextTree);

                if (!keywordResult.IsEmpty)
                {
                    return keywordResult;
                }

                var setPath = EvaluateSetPath(request, pathTree);

                if (!setPath.IsEmpty)
                {
                    return setPath;
                }

                var regexPath = EvaluateRegexPath(request, pathTree);

                if (!regexPath.IsEmpty)
                {
                    return regexPath;
                }

                // Partial-word children test the current token's text. IllegalStart needs the
                // token to end with the stored text, and IllegalEnd needs it to start with it.
                var illegalStartPath = EvaluateIllegalText(request, pathTree, nextTree, NextPathType.IllegalStart);

                if (!illegalStartPath.IsEmpty)
                {
                    return illegalStartPath;
                }

                var illegalEndPath = EvaluateIllegalText(request, pathTree, nextTree, NextPathType.IllegalEnd);

                if (!illegalEndPath.IsEmpty)
                {
                    return illegalEndPath;
                }

                var zeroOrOneHashPath =
                    EvaluateZeroOrMoreHashPath(request, Symbols.ZeroOrOneHash, pathTree, nextTree);

                if (!zeroOrOneHashPath.IsEmpty)
                {
                    return zeroOrOneHashPath;
                }

                // A Blank child is tried through the hash handler, which first evaluates it
                // without consuming the current token and then falls back to consuming it.
                var blankPath = EvaluateZeroOrMoreHashPath(request, Symbols.Blank, pathTree, nextTree);

                if (!blankPath.IsEmpty)
                {
                    return blankPath;
                }

                var zeroOrOnePath = EvaluateZeroOrMorePath(request, Symbols.ZeroOrOne, pathTree,
                    nextTree);

                if (zeroOrOnePath != BotResponse.Empty)
                {
                    return zeroOrOnePath;
                }

                // A node for a bare wildcard symbol keeps absorbing tokens. It adds the current
                // token to the shared wildcard and retries the next tree from this same node, so
                // for example "*" followed by "is" can absorb "the sky" before the child "is"
                // matches.
                if (Keyword == Symbols.ZeroOrMore || Keyword == Symbols.ZeroOrOne ||
                    Keyword == Symbols.ZeroOrOneHash || Keyword == Symbols.ZeroOrMoreHash)
                {
                    wildCard.Add(pathTree.Token.Key);
                    return Evaluate(request, nextTree, wildCard);
                }

                // A limited wildcard node absorbs more tokens only while the wildcard is typed and
                // under its limit. With Limit 2 and one seeded token (Count 1), it takes one more
                // token and then stops absorbing.
                if (Keyword.StartsWith(Symbols.ZeroOrMore) || Keyword.StartsWith(Symbols.ZeroOrOne) ||
                    Keyword.StartsWith(Symbols.ZeroOrOneHash) || Keyword.StartsWith(Symbols.ZeroOrMoreHash))
                {
                    if (wildCard.Type != WildcardType.None && wildCard.Count < wildCard.Limit)
                    {
                        wildCard.Add(pathTree.Token.Key);
                        return Evaluate(request, nextTree, wildCard);
                    }
                }

                // A Blank node skips the current token without recording it in the wildcard.
                if (Keyword == Symbols.Blank)
                {
                    return Evaluate(request, nextTree, wildCard);
                }

                // A That node with a response ends the match early. It records the response
                // concept and the previous query at the front of their lists.
                if (Keyword == Symbols.That && !Response.IsEmpty)
                {
                    pathTree.ConceptMatchList.Insert(0, Response.Concept);
                    pathTree.PreviousMatchList.Insert(0, pathTree.Previous);
                    return Response;
                }

                // Backtracking: the node is removed from the visited set so that a failed branch
                // leaves no trace in the selected path.
                request.SelectedNode.RemoveVisitedNode(this);
            }
            catch (Exception e)
            {
                SimlBot.Logger.Error(e);
            }

            // Reached on failure or after a logged exception. Callers treat BotResponse.Empty as
            // no match.
            return BotResponse.Empty;
        }

        /// <summary>
        /// Looks up a child by exact key (the current token, or its priority-word form) and
        /// evaluates it on nextTree with a fresh wildcard. On success it credits the keyword count
        /// and records what was captured below.
        /// </summary>
        private BotResponse EvaluateWildcardPath(ChatRequest request, string stringMatchKey, QueryTree pathTree,
            QueryTree nextTree)
        {
            try
            {
                GraphNode node;
                if (Children.TryGetValue(stringMatchKey, out node))
                {
                    var wild = new Wildcard();
                    var result = node.Evaluate(request, nextTree, wild);
                    if (!result.IsEmpty)
                    {
                        // Only precision tokens add to KeywordCount, the per-match score that
                        // counts matched keyword tokens.
                        if (pathTree.Token.IsPrecision())
                        {
                            ++pathTree.MatchValue.KeywordCount;
                        }

                        // Captures are recorded after the child returns, so deeper matches are
                        // recorded first.
                        UpdateMatchState(wild, pathTree);
                        // SearchSequence uses Add, so each child's key is appended only after its
                        // own subtree has returned. This makes the list run from the deepest node
                        // up to the shallowest.
                        InsertMatchState(node.Keyword, pathTree);
                        return result;
                    }
                }
            }
            catch (Exception e)
            {
                SimlBot.Logger.Error(e);
            }

            return BotResponse.Empty;
        }

        /// <summary>
        /// Tries each registered set child against the start of the current input sentence. The
        /// first set whose match lets the child succeed wins.
        /// </summary>
        private BotResponse EvaluateSetPath(ChatRequest request, QueryTree pathTree)
        {
            try
            {
                if (Script != null)
                {
                    var lastInputSentence = pathTree.CurrentInputSentence;

                    foreach (var path in Script.FindNextPathType(NextPathType.Set))
                    {
                        var child = path.Node;
                        var keyword = path.Query;
                        // The final false argument is passed through to GetMatchString as is. An
                        // empty or null string means this set does not match here.
                        var setMatchString = request.Bot.Sets.GetMatchString(request, keyword, lastInputSentence, false);

                        if (string.IsNullOrEmpty(setMatchString))
                        {
                            continue;
                        }

                        // The matched text is cut from the front of the sentence by length, and a
                        // new query tree is built from the remainder. For example, "new york is
                        // big" with the match "new york" leaves " is big".
                        var remainingSentence = lastInputSentence.Remove(0, setMatchString.Length);
                        QueryTree newTree = pathTree.Regenerate(remainingSentence);
                        var wild = new Wildcard();
                        // The whole set match becomes one wildcard capture, so a multi-word item
                        // is recorded as a single value.
                        wild.Add(setMatchString);
                        var result = child.Evaluate(request, newTree, wild);

                        if (result.IsEmpty)
                        {
                            continue;
                        }

                        if (pathTree.Token.IsPrecision())
                        {
                            // Adds one to the score per word in the match, so "new york" adds 2.
                            pathTree.MatchValue.KeywordCount += Utility.Text.GetWords(setMatchString).Length;
                        }

                        UpdateMatchState(wild, pathTree);
                        // The search sequence records the set through the SystemReservedNames.Set
                        // format, not the child node's keyword.
                        InsertMatchState(string.Format(SystemReservedNames.Set, keyword), pathTree);
                        return result;
                    }
                }
            }
            catch (Exception e)
            {
                SimlBot.Logger.Error(e);
            }

            return BotResponse.Empty;
        }

        /// <summary>
        /// Tries each registered regex child against the whole current sentence. The first child
        /// that succeeds with the remaining text wins.
        /// </summary>
        private BotResponse EvaluateRegexPath(ChatRequest request, QueryTree pathTree)
        {
            try
            {
                if (Script != null)
                {
                    var lastInputSentence = pathTree.CurrentInputSentence;

                    foreach (var path in Script.FindNextPathType(NextPathType.Regex))
                    {
                        var child = path.Node;
                        var keyword = path.Query;
                        var regex = request.Bot.RegularExpressions.GetRegex(keyword);
                        var matchesCollection = regex.Matches(lastInputSentence);

                        if (matchesCollection.Count <= 0)
                            continue;

                        // When there are several matches, the Utility helper picks one. A failed
                        // pick skips this regex.
                        var regexMatch = Utility.Regex.GetBestRegexMatch(matchesCollection, lastInputSentence);

                        if (!regexMatch.Success)
                        {
                            continue;
                        }

                        // The match is removed at its own index, so it can sit anywhere in the
                        // sentence, not only at the start. For example, a match of "42" in "i am
                        // 42 years" leaves "i am  years" for the child to match.
                        var remainingSentence = lastInputSentence.Remove(regexMatch.Index, regexMatch.Length);
                        var newTree = pathTree.Regenerate(remainingSentence);
                        var wildcard = new Wildcard();
                        wildcard.Add(regexMatch.Value);
                        var responseResult = child.Evaluate(request, newTree, wildcard);

                        if (responseResult.IsEmpty) continue;

                        if (pathTree.Token.IsPrecision())
                        {
                            pathTree.MatchValue.KeywordCount += Utility.Text.GetWords(regexMatch.Value).Length;
                        }

                        UpdateMatchState(wildcard, pathTree);
                        InsertMatchState(string.Format(SystemReservedNames.Regex, keyword), pathTree);
                        return responseResult;
                    }
                }
            }
            catch (Exception e)
            {
                SimlBot.Logger.Error(e);
            }

            return BotResponse.Empty;
        }

        /// <summary>
        /// Matches partial-word children: the whole current token is captured and consumed, and the
        /// child is evaluated on nextTree. The type argument selects which end of the token must
        /// equal the stored text.
        /// </summary>
        private BotResponse EvaluateIllegalText(ChatRequest request, QueryTree pathTree, QueryTree nextTree,
            NextPathType type)
        {
            try
            {
                if (Script != null)
                {
                    foreach (var path in Script.FindNextPathType(type))
                    {
                        var child = path.Node;
                        var keyword = path.Query;
                        var token = pathTree.Token.Key;

                        var isMatch = false;
                        var matchKey = keyword;

                        if (type == NextPathType.IllegalStart)
                        {
                            // With the stored text "ing", the token "Running" ends with it
                            // (case-insensitive), so it matches.
                            isMatch = token.EndsWith(keyword, StringComparison.OrdinalIgnoreCase);
                            // matchKey only affects the entry added to the search sequence. The
                            // test itself uses the stored keyword.
                            matchKey = string.Format(SystemReservedNames.WordEnd, keyword);
                        }
                        else if (type == NextPathType.IllegalEnd)
                        {
                            isMatch = token.StartsWith(keyword, StringComparison.OrdinalIgnoreCase);
                            matchKey = string.Format(SystemReservedNames.WordStart, keyword);
                        }

                        if (isMatch)
                        {
                            var wildcard = new Wildcard();
                            wildcard.Add(token);
                            var responseResult = child.Evaluate(request, nextTree, wildcard);

                            if (!responseResult.IsEmpty)
                            {
                                if (pathTree.Token.IsPrecision())
                                {
                                    // A partial-word match counts as one keyword toward the score,
                                    // like an exact word match.
                                    ++pathTree.MatchValue.KeywordCount;
                                }

                                UpdateMatchState(wildcard, pathTree);
                                InsertMatchState(string.Format(SystemReservedNames.Keyword, matchKey), pathTree);
                                return responseResult;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                SimlBot.Logger.Error(e);
            }

            return BotResponse.Empty;
        }

        /// <summary>
        /// Handles hash-style symbols (and Blank), which may match zero tokens. For a hash symbol
        /// with a Script, it tries a strict limited path, then a ranged limited path, then a child
        /// for the symbol that takes the current token. It then tries the symbol's child with
        /// nothing consumed, and finally the same child with the current token consumed.
        /// </summary>
        private BotResponse EvaluateZeroOrMoreHashPath(ChatRequest request, string stringMatchKey, QueryTree pathTree,
            QueryTree nextTree)
        {
            try
            {
                if (Script != null)
                {
                    if (stringMatchKey == Symbols.ZeroOrOneHash)
                    {
                        var strictResult = EvaluateLimitedPath(NextPathType.ZeroOrOneHash, WildcardType.Strict,
                            request, pathTree, nextTree);
                        if (strictResult != BotResponse.Empty)
                        {
                            return strictResult;
                        }

                        // The ranged variant evaluates its node without consuming the token first.
                        // If that node fails, it returns the consuming fallback instead of trying
                        // further ranged entries.
                        var rangedResult = EvaluateLimitedRangedPath(Symbols.ZeroOrOneHash,
                            NextPathType.ZeroOrOneHashRanged, WildcardType.Ranged, request, pathTree, nextTree);
                        if (rangedResult != BotResponse.Empty)
                        {
                            return rangedResult;
                        }

                        // The hash symbol never matches the ZeroOrOne or ZeroOrMore checks inside
                        // EvaluateZeroOrMorePath, so this call goes straight to the child for the
                        // hash key and consumes the current token.
                        var zeroOrMoreResult = EvaluateZeroOrMorePath(request, stringMatchKey, pathTree, nextTree);
                        if (zeroOrMoreResult != BotResponse.Empty)
                        {
                            return zeroOrMoreResult;
                        }
                    }
                    else if (stringMatchKey == Symbols.ZeroOrMoreHash)
                    {
                        var strictResult = EvaluateLimitedPath(NextPathType.ZeroOrMoreHash, WildcardType.Strict,
                            request, pathTree, nextTree);
                        if (strictResult != BotResponse.Empty)
                        {
                            return strictResult;
                        }

                        var rangedResult = EvaluateLimitedRangedPath(Symbols.ZeroOrMoreHash,
                            NextPathType.ZeroOrMoreHashRanged, WildcardType.Ranged, request, pathTree, nextTree);
                        if (rangedResult != BotResponse.Empty)
                        {
                            return rangedResult;
                        }

                        var zeroOrMoreResult = EvaluateZeroOrMorePath(request, stringMatchKey, pathTree, nextTree);
                        if (zeroOrMoreResult != BotResponse.Empty)
                        {
                            return zeroOrMoreResult;
                        }
                    }
                }

                GraphNode node;
                if (!Children.TryGetValue(stringMatchKey, out node))
                {
                    return BotResponse.Empty;
                }

                var wild = new Wildcard();
                // The child gets pathTree, not nextTree, so the wildcard matches zero tokens
                // unless the child node absorbs some itself.
                var result = node.Evaluate(request, pathTree, wild);

                if (result.IsEmpty)
                {
                    return EvaluateZeroOrMorePath(request, stringMatchKey, pathTree, nextTree);
                }

                // An empty capture is replaced with the WordWrap setting value, so that the match
                // lists still get an entry for this wildcard. Blank is exempt and records nothing.
                if (wild.Length == 0 && stringMatchKey != Symbols.Blank)
                {
                    wild.Append(result.Bot.Settings[SettingNames.WordWrap].Value);
                }

                UpdateMatchState(wild, pathTree);
                InsertMatchState(string.Format(SystemReservedNames.Keyword, stringMatchKey), pathTree);
                return result;
            }
            catch (Exception e)
            {
                SimlBot.Logger.Error(e);
            }

            return BotResponse.Empty;
        }

        /// <summary>
        /// Handles wildcard symbols that need at least one token. Limited children (strict, then
        /// ranged) are tried only for ZeroOrOne and ZeroOrMore. Any key then falls back to the
        /// child for that key, seeded with the current token and evaluated on endPath.
        /// </summary>
        private BotResponse EvaluateZeroOrMorePath(ChatRequest request, string stringMatchKey,
            QueryTree startPath, QueryTree endPath)
        {
            try
            {
                if (Script != null)
                {
                    if (stringMatchKey == Symbols.ZeroOrOne)
                    {
                        var strictResult = EvaluateLimitedPath(NextPathType.ZeroOrOne, WildcardType.Strict,
                            request, startPath, endPath);
                        if (strictResult != BotResponse.Empty)
                        {
                            return strictResult;
                        }

                        var rangedResult = EvaluateLimitedPath(NextPathType.ZeroOrOneRanged, WildcardType.Ranged,
                            request, startPath, endPath);
                        if (rangedResult != BotResponse.Empty)
                        {
                            return rangedResult;
                        }
                    }
                    else if (stringMatchKey == Symbols.ZeroOrMore)
                    {
                        var strictResult = EvaluateLimitedPath(NextPathType.ZeroOrMore, WildcardType.Strict,
                            request, startPath, endPath);
                        if (strictResult != BotResponse.Empty)
                        {
                            return strictResult;
                        }

                        var rangedResult = EvaluateLimitedPath(NextPathType.ZeroOrMoreRanged, WildcardType.Ranged,
                            request, startPath, endPath);
                        if (rangedResult != BotResponse.Empty)
                        {
                            return rangedResult;
                        }
                    }
                }

                GraphNode node;
                // The child for a bare symbol keeps absorbing further tokens through the
                // self-match branch in Evaluate, all into the same wildcard.
                if (Children.TryGetValue(stringMatchKey, out node))
                {
                    Wildcard wild = new Wildcard();

                    // A Blank token is consumed without being captured.
                    if (startPath.Token.Key != Symbols.Blank)
                    {
                        wild.Add(startPath.Token.Key);
                    }

                    var result = node.Evaluate(request, endPath, wild);

                    if (result.IsEmpty)
                    {
                        return BotResponse.Empty;
                    }

                    UpdateMatchState(wild, startPath);
                    InsertMatchState(string.Format(SystemReservedNames.Keyword, stringMatchKey), startPath);
                    return result;
                }
            }
            catch (Exception e)
            {
                SimlBot.Logger.Error(e);
            }

            return BotResponse.Empty;
        }

        /// <summary>
        /// Tries condition children. A condition that evaluates to the string "True"
        /// (bool.TrueString) lets its child continue on a related query instead of the current
        /// token.
        /// </summary>
        private BotResponse EvaluateConditionPath(ChatRequest request, QueryTree pathTree)
        {
            try
            {
                if (Script != null)
                {
                    foreach (var path in Script.FindNextPathType(NextPathType.Condition))
                    {
                        var child = path.Node;

                        if (ConditionEvaluator.Evaluate(path.Element, request.Bot.Settings, pathTree.User,
                                request.Bot.ScriptEngines) != bool.TrueString)
                        {
                            continue;
                        }

                        // The state decides which related query the child continues with: the one
                        // after the previous-query part or the one after the pattern part.
                        var q = pathTree.State == MatchState.Previous
                            ? pathTree.InnerRelatedQueries[pathTree.AfterPrevious]
                            : pathTree.InnerRelatedQueries[pathTree.AfterPattern];
                        var wild = new Wildcard();
                        var result = child.Evaluate(request, q, wild);

                        if (result.IsEmpty) continue;
                        UpdateMatchState(wild, pathTree);
                        // The raw XML element is formatted into the search sequence entry.
                        InsertMatchState(string.Format(SystemReservedNames.Keyword, path.Element),
                            pathTree);
                        return result;
                    }
                }
            }
            catch (Exception e)
            {
                SimlBot.Logger.Error(e);
            }

            return BotResponse.Empty;
        }

        /// <summary>
        /// Same as the condition path, except that the gate is the script engine's result. It must
        /// be non-null and its text must parse as true, so for example "True" or "true".
        /// </summary>
        private BotResponse EvaluateScriptPath(ChatRequest request, QueryTree pathTree)
        {
            try
            {
                if (Script != null)
                {
                    foreach (var path in Script.FindNextPathType(NextPathType.Script))
                    {
                        var child = path.Node;
                        var scriptResult = request.Bot.ScriptEngines.ExecuteScript(path.Element);

                        bool isTrue;
                        if (!(scriptResult != null && bool.TryParse(scriptResult.ToString(), out isTrue) && isTrue))
                        {
                            continue;
                        }

                        var q = pathTree.State == MatchState.Previous
                            ? pathTree.InnerRelatedQueries[pathTree.AfterPrevious]
                            : pathTree.InnerRelatedQueries[pathTree.AfterPattern];
                        var wild = new Wildcard();
                        var result = child.Evaluate(request, q, wild);

                        if (result.IsEmpty) continue;
                        UpdateMatchState(wild, pathTree);
                        InsertMatchState(string.Format(SystemReservedNames.Keyword, path.Element),
                            pathTree);
                        return result;
                    }
                }
            }
            catch (Exception e)
            {
                SimlBot.Logger.Error(e);
            }

            return BotResponse.Empty;
        }

        /// <summary>
        /// Copies a non-empty wildcard into the match list for the tree's current state. Inserting
        /// at index 0 while the recursion unwinds leaves the list in pattern order: for "* is *",
        /// the second capture is inserted first and the first capture then goes in front of it.
        /// </summary>
        private static void UpdateMatchState(Wildcard wildcard, QueryTree pathTree)
        {
            if (wildcard.Length <= 0)
            {
                return;
            }

            // States other than these three are ignored, so their captures are dropped.
            switch (pathTree.State)
            {
                case MatchState.UserInput:
                    pathTree.InputMatchList.Insert(0, wildcard.ToString());
                    break;
                case MatchState.Previous:
                    pathTree.PreviousMatchList.Insert(0, wildcard.ToString());
                    break;
                case MatchState.Concept:
                    pathTree.ConceptMatchList.Insert(0, wildcard.ToString());
                    break;
            }
        }

        /// <summary>
        /// Unlike the match lists, this appends, so keys arrive in the order the recursion returns.
        /// </summary>
        private static void InsertMatchState(string keyword, QueryTree pathTree)
        {
            pathTree.SearchSequence.Add(keyword);
        }

        /// <summary>
        /// Tries limited wildcard children of one type, seeding each wildcard with the current
        /// token and evaluating on endPath. Callers only use it when Script is non-null. A
        /// non-numeric limit makes Convert throw, and the calling helper catches and logs it.
        /// </summary>
        private BotResponse EvaluateLimitedPath(NextPathType type, WildcardType wildType, ChatRequest request,
            QueryTree startPath, QueryTree endPath)
        {
            foreach (var path in Script.FindNextPathType(type))
            {
                Wildcard wild = new Wildcard();
                wild.Type = wildType;
                wild.Limit = Convert.ToInt32(path.Query);

                if (startPath.Token.Key != Symbols.Blank)
                {
                    wild.Add(startPath.Token.Key);
                }

                var result = path.Node.Evaluate(request, endPath, wild);

                // The count check runs before the result check. Strict needs exactly Limit tokens,
                // and ranged allows up to Limit. A count that fails these bounds ends the search
                // over this type at once, even if another entry could match.
                if ((wildType == WildcardType.Strict && !(wild.Count == wild.Limit)) ||
                    (wildType == WildcardType.Ranged && wild.Count > wild.Limit))
                {
                    return BotResponse.Empty;
                }

                if (result.IsEmpty)
                {
                    continue;
                }

                UpdateMatchState(wild, startPath);
                // Here the formatted search key is built from the wildcard value rather than a
                // keyword.
                InsertMatchState(string.Format(SystemReservedNames.Keyword, wild), startPath);
                return result;
            }

            return BotResponse.Empty;
        }

        /// <summary>
        /// Ranged form for hash symbols: the node is evaluated on startPath with an empty wildcard,
        /// so it may capture zero tokens. Any failure falls back to the zero-or-more path for the
        /// same symbol, and there is no count check after a success.
        /// </summary>
        private BotResponse EvaluateLimitedRangedPath(string stringMatchKey, NextPathType type, WildcardType wildType,
            ChatRequest request, QueryTree startPath, QueryTree endPath)
        {
            foreach (var path in Script.FindNextPathType(type))
            {
                Wildcard wild = new Wildcard();
                wild.Type = wildType;
                wild.Limit = Convert.ToInt32(path.Query);

                var result = path.Node.Evaluate(request, startPath, wild);

                if (result.IsEmpty)
                {
                    return EvaluateZeroOrMorePath(request, stringMatchKey, startPath, endPath);
                }

                if (wild.Length == 0 && stringMatchKey != Symbols.Blank)
                {
                    wild.Append(result.Bot.Settings[SettingNames.WordWrap].Value);
                }

                UpdateMatchState(wild, startPath);
                InsertMatchState(string.Format(SystemReservedNames.Keyword, wild), startPath);
                return result;
            }

            return BotResponse.Empty;
        }

        /// <summary>
        /// Registers a limited wildcard child in this node's Script, creating the Script if needed.
        /// The limit text is parsed into a number later, at match time.
        /// </summary>
        internal void AddLimitedPath(string symbol, GraphNode child, NextPathType type, NextPathType rangedType)
        {
            if (Equals(Script, null))
            {
                Script = new Script();
            }

            // When the second character of the keyword is '~', the child is ranged and its limit
            // is the text after the first '~'. Otherwise the limit is the text starting one
            // character past the index where symbol first occurs.
            if (child.Keyword[1] == '~')
            {
                var limit = child.Keyword.Substring(child.Keyword.IndexOf('~') + 1);
                Script.Add(new Next(rangedType, limit, child));
            }
            else
            {
                var limit =
                    child.Keyword.Substring(child.Keyword.IndexOf(symbol, StringComparison.Ordinal) + 1);
                Script.Add(new Next(type, limit, child));
            }
        }

        /// <summary>
        /// Removes a stored response. A node that still has children stays in the tree with an
        /// empty response. A leaf is detached from its parent, and the removal cascades upward
        /// through parents that hold no response of their own and become childless.
        /// </summary>
        public void Delete()
        {
            Response = BotResponse.Empty;
            if (Children.Count == 0)
            {
                if (Previous != null)
                {
                    Previous.Children.Remove(Keyword);
                    // The recursive Delete only detaches the parent if that removal left it with
                    // no children. A parent with other branches stays.
                    if (Previous.Response.IsEmpty) Previous.Delete();
                }
            }
        }

        public override string ToString()
        {
            // Nodes are shown by their keyword. The ?? guards against a keyword set to null
            // through the public setter.
            return Keyword ?? string.Empty;
        }
    }
}
