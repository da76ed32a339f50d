/*
 * Base for deferred actions bound to a bot user. The constructor captures bot, user and element
 * from a Context, sets the ID to the element's XML string, sets Status to Created, and creates a
 * Stopwatch without starting it. Subclasses supply Execute. Two delays with identical markup end
 * up with the same ID.
 */
using System;
using System.Diagnostics;
using System.Xml.Linq;

namespace Melrono.Bot.Siml
{
    public abstract class DelayBase
    {
        private readonly SimlBot _bot;
        private readonly BotUser _user;
        private string _id;
        private XElement _element;
        private TimeSpan _interval;
        private readonly Stopwatch _stopwatch;
        private DelayStatus _status;

        public SimlBot Bot
        {
            get { return _bot; }
        }
        public BotUser User
        {
            get { return _user; }
        }
        public string ID
        {
            get { return _id; }
            internal set { _id = value; }
        }
        public XElement Element
        {
            get { return _element; }
            set
            {
                _element = value;
            }
        }
        public TimeSpan Interval
        {
            get { return _interval; }
            set { _interval = value; }
        }
        public Stopwatch Stopwatch
        {
            get { return _stopwatch; }
        }
        public DelayStatus Status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
            }
        }
        public abstract void Execute();
        protected DelayBase(Context context)
        {
            this._bot = context.Bot;
            this._user = context.User;
            this.Element = context.Element;
            // Element must be assigned first, since the ID is the element's serialized XML.
            ID = this.Element.ToString();
            this.Status = DelayStatus.Created;
            _stopwatch = new Stopwatch();
        }
    }
}
