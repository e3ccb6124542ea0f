/*
 * Extends the Windows Forms exception handling so that exceptions left unhandled on the WPF
 * dispatcher also go to the base class's foreground-exception reporting. It attaches to the event
 * in the constructor and detaches in the UnsubscribeFromEvents override before calling the base
 * cleanup.
 */
using System;
using Zaldaren.Doubles;
using Zaldaren.ErrorReporting;
using Zaldaren.Doubles.Windows;

namespace Zaldaren.Wpf
{
    internal sealed class ApplicationExceptions : WinFormsApplicationExceptions
    {
        private readonly IApplication wpfApplication;

        public ApplicationExceptions(IApplication wpfApplication)
        {
            this.wpfApplication = wpfApplication;

            SubscribeToEvents(wpfApplication);
        }

        protected override void UnsubscribeFromEvents()
        {
            wpfApplication.DispatcherUnhandledException -= DispatcherUnhandledException;

            base.UnsubscribeFromEvents();
        }
        
        private void SubscribeToEvents(IApplication wpfApplication)
        {
            wpfApplication.DispatcherUnhandledException += DispatcherUnhandledException;
        }

        private void DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs eventArgs)
        {
            // Reports the exception as non-terminating, then marks it handled so WPF does not shut
            // the application down.
            NotifyForegroundException(new UnhandledExceptionEventArgs(eventArgs.Exception , false));
            eventArgs.Handled = true;
        }
    }
}
