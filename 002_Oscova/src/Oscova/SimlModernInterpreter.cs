/*
 * Builds the SIML interpreter on BaseInterpreter from three pieces that Create supplies: an
 * evaluator that hands each AdapterNode to its adapter's Evaluate, a timeout provider and a
 * SimlOptionBinder.
 */
namespace Melrono.Bot.Oscova
{
    using Melrono.Bot.Common;
    using Melrono.Bot.Oscova.Interfaces;

    public class SimlModernInterpreter : BaseInterpreter<ISimlAdapter, AdapterNode>
    {
        internal SimlModernInterpreter(Common.Delegates.AdapterEvaluator<ISimlAdapter, AdapterNode> evaluator, Common.Delegates.TimeoutProvider<AdapterNode> timeoutSelector, Common.Interfaces.IBinder<AdapterNode> binder) :
            base(evaluator, timeoutSelector, binder)
        {
        }

        internal static SimlModernInterpreter Create()
        {
            Common.Delegates.AdapterEvaluator<ISimlAdapter, AdapterNode> evaluator = (a, node) => a.Evaluate(node);
            // The provider ignores its node and answers false in every case.
            Common.Delegates.TimeoutProvider<AdapterNode> timeoutSelector = (n) => false;

            var binder = new SimlOptionBinder();
            return new SimlModernInterpreter(evaluator, timeoutSelector, binder);
        }
    }
}
