/*
 * Puts a WPF Dispatcher behind IDispatcher so callers can marshal work and stop the message loop
 * without touching the Dispatcher type.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Threading;

namespace Zaldaren.Bootstrapper.Application
{
    [ExcludeFromCodeCoverage]
    internal sealed class DispatcherWrapper : IDispatcher
    {
        private readonly Dispatcher dispatcher;

        public DispatcherWrapper(Dispatcher dispatcher)
        {
            this.dispatcher = dispatcher;
        }

        public void InvokeShutdown()
        {
            dispatcher.InvokeShutdown();
        }

        /// <summary>
        /// Dispatcher.Invoke runs the callback on the dispatcher's thread and blocks the caller
        /// until it finishes.
        /// </summary>
        public void Invoke(Action callback)
        {
            dispatcher.Invoke(callback);
        }
    }
}
