/*
 * Button that wraps an async delegate. Execute starts it without waiting and passes the task to
 * ForceExceptionsToForeground. ExecuteAsync returns the delegate's task for callers that need to
 * await it.
 */
using System;
using System.Threading.Tasks;
using Zaldaren.Doubles.Windows.Threading;
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class AsyncButton : ButtonBase, IAsyncButton
    {
        private readonly Func<Task> asyncAction;

        public AsyncButton(Func<Task> asyncAction, string text, IDispatcher dispatcher)
            : base(dispatcher)
        {
            this.asyncAction = asyncAction;
            Text = text;
        }

        public override void Execute(object parameter)
        {
            ExecuteAsync().ForceExceptionsToForeground();
        }

        public Task ExecuteAsync()
        {
            return asyncAction();
        }
    }
}
