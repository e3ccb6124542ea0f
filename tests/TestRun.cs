using System;
using System.Linq;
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
                // As every program routes them (024's WinFormsApplicationExceptions): an error in a
                // message of a control (Mono's WM_NCCALCSIZE carries no window position, which 020's
                // MetroTextBox reads) is written to the run's output and the loop goes on.
                Application.ThreadException += (sender, e) => Console.Error.WriteLine(e.Exception);
                Application.Run();
            });
            Thread.SetApartmentState(ApartmentState.STA);
            Thread.IsBackground = true;
            Thread.Start();
            ready.Wait();
        }

        /// <summary>
        /// Acts once, on this thread, on the first visible form of the given kind as soon as it is
        /// open: a modal dialog that the code under test shows and waits for. What the action throws
        /// is kept in <see cref="DialogFailure"/> and the dialog is closed (Abort).
        /// </summary>
        public static void WhenOpen<TForm>(Action<TForm> action) where TForm : Form
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                var form = Application.OpenForms.OfType<TForm>().FirstOrDefault(f => f.Visible);
                if (form == null)
                    return;
                timer.Dispose();
                try
                {
                    action(form);
                }
                catch (Exception failure)
                {
                    // Mono raises a form's close once: after a close that threw (in FormClosing) a
                    // new DialogResult closes nothing, and the dialog is hidden, which ends its
                    // modal loop as well.
                    DialogFailure = failure;
                    form.DialogResult = DialogResult.Abort;
                    form.Hide();
                }
            };
            timer.Start();
        }

        /// <summary>What the last <see cref="WhenOpen"/> action threw (null when it threw nothing).</summary>
        public static Exception DialogFailure { get; set; }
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
