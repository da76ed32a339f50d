namespace Melrono.Bot.Siml
{
    /// <summary>
    /// Depth of the redirections (goto) made while one response is processed.
    /// </summary>
    internal class RecursionWatch
    {
        private const int Limit = 16;
        private int _depth;

        internal bool Enter()
        {
            // At the limit, Enter returns false without counting, so call Exit only after an Enter
            // that returned true.
            if (_depth >= Limit)
            {
                return false;
            }

            _depth++;
            return true;
        }

        internal void Exit()
        {
            _depth--;
        }
    }
}
