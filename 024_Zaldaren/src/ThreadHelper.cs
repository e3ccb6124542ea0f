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
        /// True on the program's main (UI) thread.
        /// </summary>
        public static bool IsMainThread => JoinableTaskFactory.Context.IsOnMainThread;

        /// <summary>
        /// Asserts (in debug builds) that the calling thread is the program's main (UI) thread.
        /// </summary>
        public static void AssertOnUIThread() => System.Diagnostics.Debug.Assert(IsMainThread, "Expected to be on the UI thread.");

        /// <summary>
        /// Throws when the calling thread is not the program's main (UI) thread.
        /// </summary>
        public static void ThrowIfNotOnUIThread([System.Runtime.CompilerServices.CallerMemberName] string callerMemberName = "")
        {
            if (!IsMainThread)
                throw new System.InvalidOperationException($"{callerMemberName} must be called on the UI thread.");
        }
    }
}
