using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// Mono's WinForms driver serves one UI at a time: the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Zaldaren.Tests
{
    /// <summary>
    /// Mono's WinForms sends every <see cref="WindowsFormsSynchronizationContext"/> message to the
    /// thread that made the first control of the process: that thread is made here, before any
    /// test, and pumps messages for the whole run.
    /// </summary>
    internal static class WindowsFormsThread
    {
        public static Thread Thread { get; private set; }

        public static WindowsFormsSynchronizationContext Context { get; private set; }

        [ModuleInitializer]
        internal static void Start()
        {
            // What every program sets at its start, before any form's statics are made.
            Zaldaren.Configuration.IDE.DesignMode = false;
            var ready = new ManualResetEventSlim();
            Thread = new Thread(() =>
            {
                Context = new WindowsFormsSynchronizationContext();
                SynchronizationContext.SetSynchronizationContext(Context);
                ready.Set();
                Application.Run();
            });
            Thread.SetApartmentState(ApartmentState.STA);
            Thread.IsBackground = true;
            Thread.Start();
            ready.Wait();
        }
    }
}

namespace System.Runtime.CompilerServices
{
    /// <summary>The library and the watchdog both carry this polyfill; the tests use their own.</summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}
