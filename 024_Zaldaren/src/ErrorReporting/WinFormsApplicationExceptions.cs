using System;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ErrorReporting
{
    /// <summary>
    /// Routes Windows Forms thread errors as foreground errors, and app-domain and unobserved
    /// task errors as background errors.
    /// </summary>
    public class WinFormsApplicationExceptions : IApplicationExceptions
    {
        public event EventHandler<UnhandledExceptionEventArgs> ForegroundException;
        public event EventHandler<UnhandledExceptionEventArgs> BackgroundException;

        public WinFormsApplicationExceptions()
        {
            System.Windows.Forms.Application.ThreadException += ThreadException;
            AppDomain.CurrentDomain.UnhandledException += UnhandledException;
            TaskScheduler.UnobservedTaskException += UnobservedTaskException;
        }

        public void Dispose()
        {
            UnsubscribeFromEvents();
        }

        protected virtual void UnsubscribeFromEvents()
        {
            System.Windows.Forms.Application.ThreadException -= ThreadException;
            AppDomain.CurrentDomain.UnhandledException -= UnhandledException;
            TaskScheduler.UnobservedTaskException -= UnobservedTaskException;
        }

        protected void NotifyForegroundException(UnhandledExceptionEventArgs eventArgs) => ForegroundException?.Invoke(this, eventArgs);

        protected void NotifyBackgroundException(UnhandledExceptionEventArgs eventArgs) => BackgroundException?.Invoke(this, eventArgs);

        private void ThreadException(object sender, ThreadExceptionEventArgs eventArgs) => NotifyForegroundException(new UnhandledExceptionEventArgs(eventArgs.Exception, false));

        private void UnhandledException(object sender, UnhandledExceptionEventArgs eventArgs) => NotifyBackgroundException(eventArgs);

        private void UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs eventArgs)
        {
            NotifyBackgroundException(new UnhandledExceptionEventArgs(eventArgs.Exception, false));
            eventArgs.SetObserved();
        }
    }
}
