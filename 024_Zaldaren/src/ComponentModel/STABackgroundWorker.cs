using System;
using System.ComponentModel;
using System.Threading;

namespace Zaldaren.ComponentModel
{
    /// <summary>
    /// A background worker whose work runs on a named thread of its own in the single-threaded
    /// apartment (COM, Office and browser controls need one). Completion is raised on the thread
    /// that started the work, as with <see cref="BackgroundWorker"/>, and
    /// <see cref="AfterAllWorkCompleted"/> follows the completion handlers.
    /// </summary>
    public class STABackgroundWorker : BackgroundWorker
    {
        private readonly string name;

        public STABackgroundWorker(string name)
        {
            this.name = name;
        }

        /// <summary>Raised after every <see cref="BackgroundWorker.RunWorkerCompleted"/> handler has run.</summary>
        public event RunWorkerCompletedEventHandler AfterAllWorkCompleted;

        public new void RunWorkerAsync() => RunWorkerAsync(null);

        public new void RunWorkerAsync(object argument)
        {
            AsyncOperation operation = AsyncOperationManager.CreateOperation(null);
            var thread = new Thread(() => Work(argument, operation)) { Name = name, IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        private void Work(object argument, AsyncOperation operation)
        {
            var args = new DoWorkEventArgs(argument);
            object result = null;
            Exception error = null;
            try
            {
                OnDoWork(args);
                if (!args.Cancel)
                    result = args.Result;
            }
            catch (Exception exception)
            {
                error = exception;
            }

            var completed = new RunWorkerCompletedEventArgs(result, error, args.Cancel);
            operation.PostOperationCompleted(_ =>
            {
                OnRunWorkerCompleted(completed);
                AfterAllWorkCompleted?.Invoke(this, completed);
            }, null);
        }
    }
}
