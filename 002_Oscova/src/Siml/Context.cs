/*
 * Carries the state needed to evaluate one SIML element: the interpreter, current response, XML
 * element, request, result and query tree. Bot and User are always taken from the request. The
 * copy constructor and Clone create a new Context that shares the same RepeatedResponses list and
 * RecursionWatch, so repeat tracking and recursion tracking span every clone. The short
 * constructor starts both with a fresh list and a new RecursionWatch. After construction, only
 * Element, Result and RepeatedResponses can be reassigned.
 */
using System.Collections.Generic;
using Melrono.Bot.Common.Interfaces;
using Melrono.Bot.Siml.Collections;
using Melrono.Bot.Siml.Graph;
using System.Xml.Linq;

namespace Melrono.Bot.Siml
{
    public class Context : ICoreSimlContext<Context>
    {
        private readonly RecursionWatch _recursionWatch;
        private readonly BotResponse _response;
        private XElement _element;
        private readonly ChatRequest _request;
        private ChatResult _result;
        private readonly QueryTree _queryTree;
        private BotUser _user;
        private SimlBot _bot;
        private readonly SimlClassicInterpreter _interpreter;
        private List<BotResponse> _repeatedResponses;

        internal Context(SimlClassicInterpreter interpreter, BotResponse response, XElement element, ChatRequest request, ChatResult result, QueryTree queryTree, List<BotResponse> repeatedResponses, RecursionWatch recursionWatch)
        {
            _interpreter = interpreter;
            _response = response;
            Element = element;
            _request = request;
            Result = result;
            _queryTree = queryTree;
            this.Bot = request.Bot;
            this.User = request.User;
            RepeatedResponses = repeatedResponses;
            _recursionWatch = recursionWatch;
        }
        /// <summary>
        /// Reuses the same references from the source context; no nested object is duplicated.
        /// </summary>
        internal Context(Context context)
            : this(context.Interpreter, context.Response, context.Element, context.Request, context.Result, context.QueryTree, context.RepeatedResponses, context.RecursionWatch)
        {

        }
        /// <summary>
        /// Entry point for a new evaluation chain: begins with an empty repeated-response list and
        /// a new recursion watch.
        /// </summary>
        internal Context(SimlClassicInterpreter interpreter, BotResponse response, XElement element, ChatRequest request, ChatResult result, QueryTree queryTree)
            : this(interpreter, response, element, request, result, queryTree, new List<BotResponse>(), new RecursionWatch())
        {
        }
        internal RecursionWatch RecursionWatch
        {
            get { return _recursionWatch; }
        }
        /// <summary>
        /// Delegates to Result.Data, so replacing Result also changes what Data returns.
        /// </summary>
        public DataCollection Data
        {
            get { return Result.Data; }
        }
        public BotResponse Response
        {
            get { return _response; }
        }
        public XElement Element
        {
            get { return _element; }
            set { _element = value; }
        }
        public ChatRequest Request
        {
            get { return _request; }
        }
        public ChatResult Result
        {
            get { return _result; }
            internal set { _result = value; }
        }
        public QueryTree QueryTree
        {
            get { return _queryTree; }
        }
        public BotUser User
        {
            get { return _user; }
            private set { _user = value; }
        }
        public SimlBot Bot
        {
            get { return _bot; }
            private set { _bot = value; }
        }
        public SimlClassicInterpreter Interpreter
        {
            get { return _interpreter; }
        }
        public List<BotResponse> RepeatedResponses
        {
            get { return _repeatedResponses; }
            set { _repeatedResponses = value; }
        }
        /// <summary>
        /// Shallow copy: reassigning Element on the clone leaves the original untouched, but both
        /// share the same Response, Result and lists.
        /// </summary>
        public Context Clone()
        {
            return new Context(this);
        }
    }
}
