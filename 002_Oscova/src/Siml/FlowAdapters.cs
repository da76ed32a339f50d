using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Melrono.Bot.Siml.Events;
using Melrono.Bot.Siml.Graph;
using Melrono.Bot.Siml.Helper;
using Melrono.Bot.Siml.Interfaces;
using Melrono.VA.Interaction;

namespace Melrono.Bot.Siml
{
    /// <summary>
    /// goto: answers its text (or, when empty, the first input wildcard) as if the user had said it, and returns that
    /// answer. Redirections share one <see cref="RecursionWatch"/>, so a loop of them stops.
    /// </summary>
    public class GotoAdapter : IAdapter
    {
        public bool IsRecursive => true;

        public XName TagName => "goto";

        public string Evaluate(Context simlContext)
        {
            // Empty goto text falls back to the first input wildcard match.
            var text = simlContext.Element.Value.Trim();
            if (text.Length == 0 && simlContext.QueryTree != null && simlContext.QueryTree.InputMatchList.Count > 0)
            {
                text = simlContext.QueryTree.InputMatchList[0];
            }

            return Redirect(simlContext, text, MessageType.Normal);
        }

        internal static string Redirect(Context context, string text, MessageType type)
        {
            // Exit in the finally block runs only after Enter has succeeded. An empty text or a
            // refused Enter returns nothing.
            if (text.Length == 0 || !context.RecursionWatch.Enter())
            {
                return string.Empty;
            }

            try
            {
                var bot = context.Bot;
                var request = new ChatRequest(text, type, context.User);
                var output = new List<string>();
                // Each input sentence is answered separately. The first non-empty answer wins,
                // searching the user's own graph, then the bot's, then the parent bot's.
                foreach (var tree in request.InputList)
                {
                    var response = context.User.MiniGraph.Evaluate(request, tree, new Wildcard());
                    if (response.IsEmpty) response = bot.GraphMaster.Evaluate(request, tree, new Wildcard());
                    if (response.IsEmpty && bot.HasParent) response = bot.Parent.GraphMaster.Evaluate(request, tree, new Wildcard());
                    // A sentence with no match adds nothing to the output.
                    if (response.IsEmpty) continue;

                    // OutputMessage is set on the clone, not on the response the graph returned.
                    response = response.Clone();
                    // The inner context shares RepeatedResponses, the RecursionWatch and the
                    // Result, so nested redirects count toward the same limit and push into the
                    // caller's result.
                    var inner = new Context(context.Interpreter, response, response.Element, request, context.Result, tree, context.RepeatedResponses, context.RecursionWatch);
                    response.OutputMessage = context.Interpreter.Process(inner).Trim();
                    // With no Result, nothing is pushed, but the answer is still returned.
                    context.Result?.PushStack(response);
                    output.Add(response.OutputMessage);
                }

                // Answers are joined with single spaces.
                return string.Join(" ", output);
            }
            finally
            {
                context.RecursionWatch.Exit();
            }
        }
    }

    /// <summary>
    /// event: raises the event named by its text for the same user and returns the answer.
    /// </summary>
    public class EventAdapter : IAdapter
    {
        public bool IsRecursive => true;

        public XName TagName => "event";

        public string Evaluate(Context simlContext)
        {
            // The text is not replaced by a wildcard here, so an empty event name returns nothing.
            return GotoAdapter.Redirect(simlContext, simlContext.Element.Value.Trim(), MessageType.Event);
        }
    }

    /// <summary>
    /// learn: adds the models (wrapped in the current concept) and the concepts it holds to the bot's knowledge and raises
    /// <see cref="SimlBot.Learning"/>. remember: adds them to the user's own graph only and raises
    /// <see cref="SimlBot.Memorizing"/>, whose document can be saved and loaded again for that user.
    /// </summary>
    public class LearnAdapter : IAdapter
    {
        private readonly bool _remember;

        public LearnAdapter(XName tagName, bool remember)
        {
            TagName = tagName;
            _remember = remember;
        }

        public bool IsRecursive => false;

        public XName TagName { get; }

        public string Evaluate(Context simlContext)
        {
            var bot = simlContext.Bot;
            var user = simlContext.User;
            // remember is governed by AllowRemembering and learn by AllowLearning. When the
            // setting is off, nothing is saved and no event is raised.
            if (!(_remember ? bot.Configuration.AllowRemembering : bot.Configuration.AllowLearning))
            {
                return string.Empty;
            }

            // The event is raised after saving, so handlers get a document already added to the
            // graph.
            var document = simlContext.Interpreter.SaveToGraph(simlContext.Element, simlContext, _remember ? user.MiniGraph : bot.GraphMaster);
            if (_remember) bot.OnMemorizing(new MemorizingEventArgs(user, document));
            else bot.OnLearning(new LearningEventArgs(user, document));
            // The tag always produces no text.
            return string.Empty;
        }
    }

    /// <summary>
    /// random: processes one of its item children, picked at random.
    /// </summary>
    public class RandomAdapter : IAdapter
    {
        public bool IsRecursive => false;

        public XName TagName => "random";

        public string Evaluate(Context simlContext)
        {
            var item = HelperUtility.RandomElement(simlContext.Element, "item");
            // With no item children, the result is empty.
            return item == null ? string.Empty : simlContext.Interpreter.ProcessInnerElements(item, simlContext);
        }
    }

    /// <summary>
    /// repeat: the answers that were found to repeat earlier ones (see <see cref="RepeatManager"/>).
    /// </summary>
    public class RepeatAdapter : IAdapter
    {
        public bool IsRecursive => true;

        public XName TagName => "repeat";

        public string Evaluate(Context simlContext)
        {
            // Empty when no answer has repeated.
            return string.Join(" ", simlContext.RepeatedResponses.Select(response => response.OutputMessage));
        }
    }

    /// <summary>
    /// loop user|bot|var="x": processes its content once for each value of the variable x. Meanwhile the request
    /// variables item, index and items hold the value, its 1-based position and all values; break ends the loop after
    /// the current pass and continue drops the current pass's text.
    /// </summary>
    public class LoopAdapter : IAdapter
    {
        internal const string Item = "item";
        internal const string Index = "index";
        internal const string Items = "items";
        internal const string Break = "break";
        internal const string Continue = "continue";

        public bool IsRecursive => false;

        public XName TagName => "loop";

        public string Evaluate(Context simlContext)
        {
            var settings = ConditionEvaluator.GetSettings(simlContext.Element, simlContext.Bot.Settings, simlContext.User, out var name);
            // An unknown variable gives no output and leaves the loop variables untouched.
            if (settings == null || !settings.Contains(name))
            {
                return string.Empty;
            }

            // ToList takes a snapshot, so changes to the variable inside the body do not alter
            // this iteration.
            var values = settings[name].List.ToList();
            var vars = simlContext.User.Vars;
            // item, index and items are user variables, not per loop, so an inner loop overwrites
            // the outer loop's values. They keep the last pass's values after the loop ends.
            var items = vars[Items];
            items.List.Clear();
            items.List.AddRange(values);
            var output = new List<string>();
            for (var i = 0; i < values.Count; i++)
            {
                vars[Item].Value = values[i];
                vars[Index].Value = (i + 1).ToString();
                // Cleared before every pass, so a flag set in an earlier pass or outside the loop
                // does not carry over.
                vars.Remove(Break);
                vars.Remove(Continue);
                // A copy of the element is processed each pass, so changes made while processing
                // do not reach the next pass.
                var text = simlContext.Interpreter.ProcessInnerElements(new XElement(simlContext.Element), simlContext).Trim();
                // Empty text is skipped. continue drops the text, but break is still checked
                // afterwards.
                if (!vars.Contains(Continue) && text.Length > 0) output.Add(text);
                if (vars.Contains(Break)) break;
            }

            return string.Join(" ", output);
        }

        internal static int GetIndex(Context context)
        {
            // The index is 1-based. A missing or non-numeric value gives 0, which next, hasnext
            // and hasprevious treat as being outside a loop.
            return int.TryParse(context.User.Vars.GetValue(Index), out var index) ? index : 0;
        }
    }

    /// <summary>
    /// break: ends the enclosing loop after the current pass.
    /// </summary>
    public class BreakAdapter : IAdapter
    {
        public bool IsRecursive => true;

        public XName TagName => "break";

        public string Evaluate(Context simlContext)
        {
            simlContext.User.Vars[LoopAdapter.Break].Value = bool.TrueString;
            return string.Empty;
        }
    }

    /// <summary>
    /// continue: drops the text of the current pass of the enclosing loop.
    /// </summary>
    public class ContinueAdapter : IAdapter
    {
        public bool IsRecursive => true;

        public XName TagName => "continue";

        public string Evaluate(Context simlContext)
        {
            simlContext.User.Vars[LoopAdapter.Continue].Value = bool.TrueString;
            return string.Empty;
        }
    }

    /// <summary>
    /// next: the value after the current one in the enclosing loop, or nothing.
    /// </summary>
    public class NextAdapter : IAdapter
    {
        public bool IsRecursive => true;

        public XName TagName => "next";

        public string Evaluate(Context simlContext)
        {
            var items = simlContext.User.Vars[LoopAdapter.Items].List;
            var index = LoopAdapter.GetIndex(simlContext);
            // Because the index is 1-based, items[index] is the following value. In a, b, c at
            // index 1 it gives b, and at index 3 it gives nothing.
            return index > 0 && index < items.Count ? items[index] : string.Empty;
        }
    }

    /// <summary>
    /// hasnext: True when the enclosing loop has a value after the current one.
    /// </summary>
    public class HasNextAdapter : IAdapter
    {
        public bool IsRecursive => true;

        public XName TagName => "hasnext";

        public string Evaluate(Context simlContext)
        {
            var index = LoopAdapter.GetIndex(simlContext);
            return (index > 0 && index < simlContext.User.Vars[LoopAdapter.Items].Count).ToString();
        }
    }

    /// <summary>
    /// hasprevious: True when the enclosing loop has a value before the current one.
    /// </summary>
    public class HasPreviousAdapter : IAdapter
    {
        public bool IsRecursive => true;

        public XName TagName => "hasprevious";

        public string Evaluate(Context simlContext)
        {
            // True on every pass after the first.
            return (LoopAdapter.GetIndex(simlContext) > 1).ToString();
        }
    }

    /// <summary>
    /// griditem name="g" row="r" column="c": the cell of a grid defined by <see cref="Parsers.GridParser{TBotUser}"/>.
    /// </summary>
    public class GridItemAdapter : IAdapter
    {
        public bool IsRecursive => true;

        public XName TagName => "griditem";

        public string Evaluate(Context simlContext)
        {
            var element = simlContext.Element;
            // A row is stored as the setting "g:r". An unknown row gives an empty list and so an
            // empty cell.
            var row = simlContext.Bot.Settings.Variables.TryGetValue($"{element.Attribute("name")?.Value}:{element.Attribute("row")?.Value}", out var variable) ? variable.List : new List<string>();
            // Columns are 1-based and default to 1, so column="2" reads row[1].
            var column = int.TryParse(element.Attribute("column")?.Value, out var c) ? c : 1;
            return column > 0 && column <= row.Count ? row[column - 1] : string.Empty;
        }
    }

    /// <summary>
    /// loadfile: loads the SIML file at the path or URI in its text (a scheme of <see cref="SimlClassicInterpreter.UriHandlers"/>).
    /// </summary>
    public class LoadFileAdapter : IAdapter
    {
        public bool IsRecursive => true;

        public XName TagName => "loadfile";

        public string Evaluate(Context simlContext)
        {
            var path = simlContext.Element.Value.Trim();
            // Only an absolute URI whose scheme has a registered handler goes through that
            // handler. Anything else is passed to XDocument.Load.
            var handler = Uri.TryCreate(path, UriKind.Absolute, out var uri) ? simlContext.Interpreter.UriHandlers.FirstOrDefault(h => h.Scheme == uri.Scheme) : null;
            simlContext.Bot.AddSiml(handler != null ? handler.Load(uri) : new[] { XDocument.Load(path) });
            return string.Empty;
        }
    }
}
