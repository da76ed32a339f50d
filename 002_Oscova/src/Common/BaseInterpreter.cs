using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Linq;
using Melrono.Bot.Common.Collections;
using Melrono.Bot.Common.Constants;
using Melrono.Bot.Common.Delegates;
using Melrono.Bot.Common.Interfaces;
using Melrono.Log;
using Melrono.Utilities;

namespace Melrono.Bot.Common
{
    /// <summary>
    ///     Represents a SIML interpreter.
    /// </summary>
    /// <typeparam name="TSimlAdapter">
    ///     The type that implements <see cref="ICoreSimlAdapter" /> that represents an element interpretation interface.
    /// </typeparam>
    /// <typeparam name="TSimlContext">
    ///     The type that implements <see cref="ICoreSimlContext{TSimlContext}" />.
    /// </typeparam>
    public class BaseInterpreter<TSimlAdapter, TSimlContext> where TSimlAdapter : ICoreSimlAdapter where TSimlContext : ICoreSimlContext<TSimlContext>
    {
        private readonly Logger logger;
        private readonly string responseTag;
        private readonly AdapterEvaluator<TSimlAdapter, TSimlContext> adapterEvaluator;
        private readonly TimeoutProvider<TSimlContext> timeoutProvider;
        private readonly ISimlAdapterCollection<TSimlAdapter> adapters;
        private readonly ParserCollection parsers;
        private readonly NamedElementCollection namedElements;
        private readonly IBinder<TSimlContext> binder;
        private readonly ProcessingInstructionCollection processingInstructions;

        /// <summary>
        ///     Initialises a new instance of the <see cref="BaseInterpreter{TSimlAdapter,TSimlContext}" /> class.
        /// </summary>
        /// <param name="adapterEvaluator">
        ///     A <see cref="AdapterEvaluator{TSimlAdapter,TSimlContext}" /> that evaluates the element at the current
        ///     cursor position.
        /// </param>
        /// <param name="timeoutProvider">
        ///     A <see cref="TimeoutProvider{TSimlContext}" /> that returns a value that indicates whether processing has timed out.
        /// </param>
        /// <param name="binder">The binder for SIML bindings.</param>
        public BaseInterpreter(AdapterEvaluator<TSimlAdapter, TSimlContext> adapterEvaluator, TimeoutProvider<TSimlContext> timeoutProvider, IBinder<TSimlContext> binder)
        {
            this.adapters = new AdapterCollection<TSimlAdapter>();

            this.adapterEvaluator = adapterEvaluator;
            this.timeoutProvider = timeoutProvider;
            this.binder = binder;

            this.logger = new Logger();
            // The response tag is the name that makes Process evaluate the children and return
            // plain text. ProcessInnerElements renames elements to it.
            this.responseTag = ElementNames.Value;
            this.processingInstructions = new ProcessingInstructionCollection();

            this.parsers = new ParserCollection();
            this.namedElements = new NamedElementCollection();
        }

        /// <summary>
        ///     Gets the <see cref="Logger" />.
        /// </summary>
        /// <value>The <see cref="Logger" />.</value>
        public Logger Logger
        {
            get
            {
                return this.logger;
            }
        }

        /// <summary>
        ///     Gets the response tag.
        /// </summary>
        /// <value>The <see cref="string" />.</value>
        public string ResponseTag
        {
            get
            {
                return this.responseTag;
            }
        }

        /// <summary>
        ///     Gets the <see cref="AdapterEvaluator{TSimlAdapter,TSimlContext}" />.
        /// </summary>
        /// <value>The <see cref="AdapterEvaluator{TSimlAdapter,TSimlContext}" />.</value>
        public AdapterEvaluator<TSimlAdapter, TSimlContext> AdapterEvaluator
        {
            get
            {
                return this.adapterEvaluator;
            }
        }

        /// <summary>
        ///     Gets the <see cref="TimeoutProvider{TSimlContext}" />.
        /// </summary>
        /// <value>The <see cref="TimeoutProvider{TSimlContext}" />.</value>
        public TimeoutProvider<TSimlContext> TimeoutProvider
        {
            get
            {
                return this.timeoutProvider;
            }
        }

        /// <summary>
        ///     Gets the <see cref="ISimlAdapterCollection{TSimlAdapter}" />.
        /// </summary>
        /// <value>The <see cref="ISimlAdapterCollection{TSimlAdapter}" />.</value>
        public ISimlAdapterCollection<TSimlAdapter> Adapters
        {
            get
            {
                return this.adapters;
            }
        }

        /// <summary>
        ///     Gets the <see cref="ParserCollection" />.
        /// </summary>
        /// <value>The <see cref="ParserCollection" />.</value>
        public ParserCollection Parsers
        {
            get
            {
                return this.parsers;
            }
        }

        /// <summary>
        ///     Gets the <see cref="NamedElementCollection" />.
        /// </summary>
        /// <value>The <see cref="NamedElementCollection" />.</value>
        public NamedElementCollection NamedElements
        {
            get
            {
                return this.namedElements;
            }
        }

        /// <summary>
        ///     Gets the <see cref="IBinder{TSimlContext}" />.
        /// </summary>
        /// <value>The <see cref="IBinder{TSimlContext}" />.</value>
        public IBinder<TSimlContext> Binder
        {
            get
            {
                return this.binder;
            }
        }

        /// <summary>
        ///     Parses the elements of the specified SIML document using the registered parsers.
        /// </summary>
        public void ParseDocument(XDocument simlDocument, ParserContext parserContext)
        {
            XElement node = simlDocument.Root;

            // A document without a root parses to nothing.
            if (node == null)
            {
                return;
            }

            string rootName = node.Name.LocalName;

            // Compared by local name, so a namespace on the root is ignored. A wrong root logs a
            // warning and nothing is parsed.
            if (rootName != ElementNames.Root)
            {
                this.Logger.Warn(string.Format(Resources.UnexpectedRoot, ElementNames.Root, rootName));
                return;
            }

            // Only direct children of the root go to parsers, looked up by local name. An unknown
            // one is logged and skipped rather than raising an error.
            foreach (XElement element in node.Elements())
            {
                string name = element.Name.LocalName;

                if (this.Parsers.Contains(name))
                {
                    this.Logger.Trace(string.Format(Resources.ParsingElement, name));
                    this.Parsers[name].Parse(element, parserContext);
                }
                else
                {
                    this.Logger.Warn(string.Format(Resources.NoParser, name));
                }
            }
        }

        internal ProcessingInstructionCollection ProcessingInstructions
        {
            get
            {
                return this.processingInstructions;
            }
        }

        /// <summary>
        ///     Processes the inner elements of the current cursor.
        /// </summary>
        /// <param name="elementNode">The <see cref="XElement" /> representing the semantics of the current cursor.</param>
        /// <param name="parameter">A <typeparamref name="TSimlContext" /> that represents the parameter of the current cursor.</param>
        /// <returns>A <see cref="string" /> that represents the value of the inner element.</returns>
        public string ProcessInnerElements(XElement elementNode, TSimlContext parameter)
        {
            // Name.ToString keeps any namespace in {namespace}local form, which the assignment
            // back parses, so the original name survives.
            string name = elementNode.Name.ToString();
            // Renamed to the response tag so Process evaluates the children and returns their
            // text, instead of running the element's own adapter.
            elementNode.Name = ResponseTag;

            // The clone leaves the caller's context unchanged while Element points at this node.
            TSimlContext clone = parameter.Clone();
            clone.Element = elementNode;

            string result = this.Process(clone);

            // Process catches its own exceptions, so the name is restored even when processing
            // fails.
            elementNode.Name = name;
            return result;
        }

        /// <summary>
        ///     Processes and replaces all.
        /// </summary>
        /// <param name="elementNode">The <see cref="XElement" /> containing descendants to replace.</param>
        /// <param name="tagName">Name of the tag.</param>
        /// <param name="parameter">The parameter.</param>
        public void ProcessAndReplaceAll(XElement elementNode, string tagName, TSimlContext parameter)
        {
            // ToList takes all matches before replacing any, since replacing changes the tree
            // being walked.
            var descendants = elementNode.Descendants(tagName).ToList();
            for (var i = 0; i < descendants.Count; i++)
            {
                XElement element = descendants[i];
                // Each element is replaced by the text of its processed children.
                element.ReplaceWith(this.ProcessInnerElements(element, parameter));
            }
        }

        private XElement ProcessInstruction(XProcessingInstruction instruction)
        {
            // The handler is chosen by the instruction's target name.
            return this.ProcessingInstructions[instruction.Target].Process(instruction);
        }

        /// <summary>
        ///     Binds the specified node and returns the element to process, replacing a processing instruction with its result.
        /// </summary>
        /// <param name="simlContext">The <see cref="ICoreSimlContext{TSimlContext}" />.</param>
        /// <param name="node">The node.</param>
        /// <returns>The element to process, or <see langword="null" />.</returns>
        private XElement PrepareNode(TSimlContext simlContext, XNode node)
        {
            // Binding runs for every node, including text and comments, before its kind is
            // checked.
            this.binder.Bind(simlContext, node);

            XElement result;

            var element = node as XElement;
            if (element == null)
            {
                var pi = node as XProcessingInstruction;

                if (pi != null)
                {
                    this.Logger.Info(string.Format(Resources.PreparingNode, Resources.NodeInstruction));
                    result = this.ProcessInstruction(pi);
                    // The instruction is replaced in the tree by its result, so the caller
                    // processes and replaces that element in the same place.
                    pi.ReplaceWith(result);
                    return result;
                }

                // element is null here, so text, comments and other nodes are not processed and
                // stay as they are.
                return element;
            }

            this.Logger.Trace(string.Format(Resources.PreparingNode, Resources.NodeElement));
            return element;
        }

        /// <summary>
        ///     Processes the specified <see cref="ICoreSimlContext{TSimlContext}" />.
        /// </summary>
        /// <param name="simlContext">The <see cref="ICoreSimlContext{TSimlContext}" />.</param>
        /// <returns>The processed.</returns>
        [SuppressMessage("ReSharper", "ConvertIfStatementToNullCoalescingExpression")]
        public string Process(TSimlContext simlContext)
        {
            try
            {
                // The timeout is checked on every call, including each child. Once it reports a
                // timeout, every further call returns an empty string.
                if (!this.TimeoutProvider(simlContext))
                {
                    this.Logger.Trace(string.Format(Resources.ProcessingElement, simlContext.Element.Name));

                    XName tagName = simlContext.Element.Name;

                    if (tagName == this.ResponseTag)
                    {
                        // ToList snapshots the children, since replacing one changes the live node
                        // list.
                        foreach (XNode node in simlContext.Element.Nodes().ToList())
                        {
                            XElement replaceElement = this.PrepareNode(simlContext, node);

                            if (replaceElement != null)
                            {
                                // Each child gets its own clone, so setting Element does not
                                // change the parent's context.
                                TSimlContext clone = simlContext.Clone();

                                clone.Element = replaceElement;
                                replaceElement.ReplaceWith(this.Process(clone));
                            }
                        }

                        // Value drops all markup. Only text remains, with each child already
                        // replaced by its result.
                        return simlContext.Element.Value;
                    }
                    TSimlAdapter adapter = this.Adapters[tagName];

                    // With no adapter for this tag, only children that have an adapter are
                    // evaluated. The rest stay as markup.
                    if (adapter == null)
                    {
                        foreach (XNode node in simlContext.Element.Nodes().ToList())
                        {
                            XElement element = this.PrepareNode(simlContext, node);

                            if (element != null)
                            {
                                TSimlContext clone = simlContext.Clone();
                                clone.Element = element;

                                if (this.Adapters.Contains(element.Name.LocalName))
                                    element.ReplaceWith(this.Process(clone));
                            }
                        }

                        // Returns the element with its own tag as markup, not just its text.
                        return simlContext.Element.ToString();
                    }
                    // A recursive adapter sees its children already replaced by their results.
                    if (adapter.IsRecursive)
                    {
                        this.Logger.Trace(string.Format(Resources.EvaluatingRecursiveAdapter, adapter.TagName));
                        foreach (XNode node in simlContext.Element.Nodes().ToList())
                        {
                            XElement element = this.PrepareNode(simlContext, node);

                            if (element != null)
                            {
                                TSimlContext clone = simlContext.Clone();
                                clone.Element = element;
                                element.ReplaceWith(this.Process(clone));
                            }
                        }
                        this.Logger.Trace(string.Format(Resources.EvaluatingAdapter, adapter.TagName));
                        return this.AdapterEvaluator(adapter, simlContext);
                    }
                    // A non-recursive adapter gets its children unevaluated.
                    this.Logger.Trace(string.Format(Resources.EvaluatingAdapter, adapter.TagName));

                    string adapterResponse = this.AdapterEvaluator(adapter, simlContext);

                    // The adapter's output is read as XML, so tags it returns are processed in
                    // turn.
                    XElement xmlResponse = Melrono.Utilities.Utility.Xml.CreateElement(adapterResponse);

                    // When the output has tags, each is processed in place and the text value is
                    // returned.
                    if (xmlResponse.HasElements)
                    {
                        foreach (XNode node in xmlResponse.Nodes().ToList())
                        {
                            XElement replaceElement = this.PrepareNode(simlContext, node);
                            if (replaceElement != null)
                            {
                                TSimlContext clone = simlContext.Clone();
                                clone.Element = replaceElement;
                                replaceElement.ReplaceWith(this.Process(clone));
                            }
                        }

                        return xmlResponse.Value;
                    }
                    // Output without tags is wrapped in a detached text node only so the binder
                    // sees it. PrepareNode returns null for it.
                    var finalResults = new XText(xmlResponse.Value);
                    this.PrepareNode(simlContext, finalResults);

                    return finalResults.Value;
                }

                // A timed-out call logs and falls through to the empty string.
                this.Logger.Trace(Resources.TimedOut);
            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed. This call yields an empty string, and the
                // parent carries on with it in the child's place.
                this.Logger.Error(ex);
            }
            return string.Empty;
        }
    }

    /// <summary>
    ///     Represents the settings of the bot.
    /// </summary>
    public class BotSettings : CommonSettings
    {
        /// <summary>
        ///     Initialises a new instance of the <see cref="BotSettings" /> class.
        /// </summary>
        public BotSettings() : base(SettingNames.Name, string.Empty)
        {
        }
    }
}
