/*
 * Base class for buttons with asynchronous actions. Subclasses implement ExecuteAsync, and Execute
 * starts it without awaiting, passing the task to ForceExceptionsToForeground.
 */
using Zaldaren.Doubles.Windows.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal abstract class AsyncButtonBase : ButtonBase
    {
        protected AsyncButtonBase(IDispatcher dispatcher) : base(dispatcher)
        {
        }

        protected abstract Task ExecuteAsync(object parameter);

        /// <summary>
        /// Sealed so that subclasses cannot change this routing and must put their work in
        /// ExecuteAsync.
        /// </summary>
        public sealed override void Execute(object parameter)
        {
            ExecuteAsync(parameter).ForceExceptionsToForeground();
        }
    }
}
