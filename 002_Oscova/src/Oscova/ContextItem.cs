using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Delegates;
using System.Diagnostics;

namespace Melrono.Bot.Oscova
{
    /// <summary>
    /// An item that is stored in <see cref="Context"/>.
    /// </summary>
    public class ContextItem
    {
        private int _callCount;
        private readonly Stopwatch _stopwatch;
        private IsActiveProvider _isActiveProvider;
        private readonly ContextParameterCollection _parameters;
        private readonly string _name;
        private readonly int _lifespan;


        /// <summary>
        /// An empty item with an empty name.
        /// </summary>
        public static readonly ContextItem Empty = new ContextItem(string.Empty, 0);

        /// <summary>
        /// Initializes an instance of <see cref="ContextItem"/>. 
        /// </summary>
        /// <param name="name">The name of context item.</param>
        /// <param name="lifespan">How long will context item in memory in queries count.</param>
        internal ContextItem(string name, int lifespan)
        {
            _name = name;
            _lifespan = lifespan; 

            _stopwatch = new Stopwatch();
            // CallCount starts at 0. The item stays active while it is below Lifespan.
            CallCount = 0;
            _parameters = new ContextParameterCollection();

            // This is the default activity check. Assigning another provider turns off the count
            // and time limits.
            IsActiveProvider = IsWithinLifespan;
        }

        internal int CallCount { get => _callCount; set => _callCount = value; }

        internal Stopwatch Stopwatch => _stopwatch;

        internal IsActiveProvider IsActiveProvider { get => _isActiveProvider; set => _isActiveProvider = value; }

        internal void StartTimer()
        {
            // Only the first start counts, so adding the item again keeps the time already
            // elapsed.
            if (Stopwatch.IsRunning == false)
            {

                OscovaBot.Logger.Info<ContextItem>(string.Format("Context {0} Started", Name));
                Stopwatch.Start();
            } 
        }

        /// <summary>
        /// Renewes lifespan of context item by setting the call count and elapsed time to zero.
        /// </summary>
        public void RenewLifespan()
        {
            // This does nothing until the timer has started, that is, before the item is added to
            // a Context.
            if (Stopwatch.IsRunning)
            {
                CallCount = 0;
                Stopwatch.Restart();
            }
        }

        /// <summary>
        /// Stores context item parameters.
        /// </summary>
        public ContextParameterCollection Parameters => _parameters;

        /// <summary>
        /// Gets name of context item.
        /// </summary>
        public string Name => _name;

        /// <summary>
        /// Gets lifespan in query count.
        /// </summary>
        public int Lifespan => _lifespan;

        /// <summary>
        /// Checks if context item should still be in use.
        /// </summary>
        public bool IsActive => IsActiveProvider();

        /// <summary>
        /// Gets true if count of queries after this context item has been set is less than the
        /// specified lifespan and the elapsed minutes are less than five times the lifespan, otherwise, false.
        /// </summary>
        private bool IsWithinLifespan()
        {
            // Example: with Lifespan 3, the item is active while CallCount is 0 to 2 and less than
            // 15 minutes have passed. A Lifespan of 0, as in Empty, is never active.
            if (Lifespan > CallCount)
            { 
                return Stopwatch.Elapsed.TotalMinutes < Lifespan * 5;
            }

            return false; // Expired
        }
    }
}
