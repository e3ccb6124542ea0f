using Autofac;
using Microsoft.VisualStudio.Threading;
using Zaldaren.Configuration;

namespace Zaldaren
{
    /// <summary>
    /// The program's JoinableTaskFactory (the one the product container registers, bound to the
    /// main thread that created its JoinableTaskContext), for code that does not take it through
    /// its constructor.
    /// </summary>
    public static class ThreadHelper
    {
        public static JoinableTaskFactory JoinableTaskFactory => ContainerFactoryBase.Container.Resolve<JoinableTaskFactory>();

        /// <summary>
        /// Throws when the calling thread is not the program's main (UI) thread.
        /// </summary>
        public static void ThrowIfNotOnUIThread([System.Runtime.CompilerServices.CallerMemberName] string callerMemberName = "")
        {
            if (!JoinableTaskFactory.Context.IsOnMainThread)
                throw new System.InvalidOperationException($"{callerMemberName} must be called on the UI thread.");
        }
    }
}
