/*
 * Interprets classic SIML through the base interpreter, using three pieces wired together in
 * Create. An evaluator hands each adapter the context, a timeout check reads the request's
 * operation watch, and a Binder is passed to the base. SaveToGraph first runs ProcessAndReplaceAll
 * on "Concepts". It then wraps any direct model children in a concept element built from the
 * current response's concept name, type and repeat setting. It adds any existing concept children
 * and loads the result into the bot under the given graph node.
 */
using System.Collections.Generic;
using System.Xml.Linq;

using Melrono.Bot.Common;
using Melrono.Bot.Common.Delegates;
using Melrono.Bot.Common.Interfaces;
using Melrono.Bot.Siml.Graph;
using Melrono.Bot.Siml.Interfaces;
using Melrono.Utilities;

namespace Melrono.Bot.Siml
{
    public sealed class SimlClassicInterpreter : BaseInterpreter<IAdapter, Context>
    {
        internal SimlClassicInterpreter(AdapterEvaluator<IAdapter, Context> evaluator, TimeoutProvider<Context> timeoutProvider, IBinder<Context> binder = null) :
            base(evaluator, timeoutProvider, binder)
        {
        }

        internal List<IUriHandler> UriHandlers { get; } = new List<IUriHandler>();

        /// <summary>
        /// This is the only place that supplies the evaluator, timeout and binder, so interpreters
        /// built here stop evaluating once the request's operation watch has timed out.
        /// </summary>
        internal static SimlClassicInterpreter Create()
        {
            AdapterEvaluator<IAdapter, Context> evaluator = (adapter, context) => adapter.Evaluate(context);
            TimeoutProvider<Context> timeoutProvider = (context) => context.Request.OperationWatch.HasTimedOut();
            Binder binder = new Binder();

            return new SimlClassicInterpreter(evaluator, timeoutProvider, binder);
        }

        /// <summary>
        /// Saves a model node to the graph.
        /// </summary>
        /// <param name="elementNode">The XML node to be saved.</param>
        /// <param name="parameter">The context.</param>
        /// <param name="graphNode">The node to append the model to.</param>
        /// <returns></returns>
        public XDocument SaveToGraph(XElement elementNode, Context parameter, GraphNode graphNode)
        {
            List<XElement> plainResponseCategory = new List<XElement>();

            // Runs before the model and concept children are gathered, so the loops below read
            // elementNode after this step.
            ProcessAndReplaceAll(elementNode, "Concepts", parameter);

            XElement concept = new XElement("concept");
            concept.Add(new XAttribute("name", parameter.Response.Concept));
            concept.Add(new XAttribute("type", parameter.Response.ConceptType));
            concept.Add(new XAttribute("repeat-concept", parameter.Response.ConceptRepeat));

            // Tracks whether any model child exists; without one, the wrapper concept is left out
            // rather than added empty.
            bool matchCategory = false;
            foreach (XElement element in elementNode.Elements("model"))
            {
                concept.Add(element);
                matchCategory = true;
            }
            if (matchCategory)
                plainResponseCategory.Add(concept);
            // Concept children are added after the wrapper, so models from the response's concept
            // come first in the root.
            plainResponseCategory.AddRange(elementNode.Elements("concept"));

            XDocument doc = new XDocument();
            XElement root = new XElement(Constants.Siml);
            foreach (XElement element in plainResponseCategory)
            {
                root.Add(element);
            }
            doc.Add(root);
            // The document is loaded into the bot under graphNode and is also returned to the
            // caller.
            parameter.Bot.AddSiml(doc, graphNode);

            return doc;
        }
    }
}
