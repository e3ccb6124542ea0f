/*
 * Keeps a single, process-wide stack of EventHandler callbacks and runs them when the current
 * AppDomain unloads or the process exits. The static constructor creates the shared lock and then
 * the one instance, whose constructor subscribes one handler to both events. AddHandler pushes
 * each callback under that lock, and the unload handler walks the stack under the same lock, so
 * registration and the unload pass cannot interleave. The file also declares a serializable
 * exception type.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Threading;

namespace ImplementationDetails
{
    internal class ModuleUninitializer : Stack
    {
        /// <summary>
        /// Shared by AddHandler and SingletonDomainUnload.
        /// </summary>
        private static object @lock;
        internal static ModuleUninitializer _ModuleUninitializer;

        [System.Security.SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            bool flag = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                // The ref overload sets flag only once the lock is actually held, so the finally
                // block releases it only in that case.
                Monitor.Enter(@lock, ref flag);
                // Prepares the handler ahead of time so it can later run inside the constrained
                // region of the unload pass.
                RuntimeHelpers.PrepareDelegate(handler);
                this.Push(handler);
            }
            finally
            {
                if (flag)
                    Monitor.Exit(@lock);
            }
        }

        [System.Security.SecurityCritical]
        static ModuleUninitializer()
        {
            // Assigned before the instance is created, so the lock exists before any caller can
            // reach AddHandler.
            @lock = new object();
            _ModuleUninitializer = new ModuleUninitializer();
        }

        [System.Security.SecuritySafeCritical]
        private ModuleUninitializer()
        {
            EventHandler ev = new EventHandler(SingletonDomainUnload);
            AppDomain.CurrentDomain.DomainUnload += ev;
            AppDomain.CurrentDomain.ProcessExit += ev;
        }

        [PrePrepareMethod]
        [System.Security.SecurityCritical]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            bool flag = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref flag);

                var oE = this.GetEnumerator();
                try
                {
                    // Stack enumeration starts at the top, so the most recently added handler runs
                    // first. Each handler receives the unload event's own source and arguments.
                    while (oE.MoveNext())
                        ((EventHandler)oE.Current).Invoke(source, arguments);
                }
                finally
                {
                    IDisposable disposable;
                    // The enumerator is disposed only if it implements IDisposable.
                    if ((disposable = oE as IDisposable) != null)
                        disposable.Dispose();
                }
            }
            finally
            {
                if (flag)
                    Monitor.Exit(@lock);

            }
        }
    }
    [Serializable]
    internal class OpenMPWithMultipleAppdomainsException : Exception
    {
        protected OpenMPWithMultipleAppdomainsException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) :
            base(info, context) { }

        public OpenMPWithMultipleAppdomainsException()
        {

        }
    }
}
