using System.Threading;

namespace Zaldaren.Design.Commands.Ribbon
{
    /// <summary>
    /// Diagnostic command that deliberately deadlocks the UI thread so the lock watchdog has a real
    /// deadlock to detect.
    /// </summary>
    public class RibbonDeadlockUiThreadCommand : BaseCommand
    {
        public override string Text
        {
            get { return "Deadlock the UI thread"; }
        }

        public override string ToolTipTitle => "Deadlock the UI thread|Permanently hangs Storyline. You will have to end the process.";

        protected RibbonDeadlockUiThreadCommand()
        {
            Events = ProjectEvent.None;
        }

        private static readonly object ContendedLock = new object();

        protected override void OnExecute(params object[] values)
        {
            // The worker waits on this event so it contends for the lock only after the UI thread
            // holds it, rather than racing to take it first.
            var uiThreadHasLock = new ManualResetEventSlim();

            new Thread(() =>
            {
                uiThreadHasLock.Wait();
                lock (ContendedLock) { }
            }) {
                // Don't block waiting for this worker thread to exit, if it is still running when Storyline exits.
                // This means the deadlock shouldn't hang Storyline upon closing.
                IsBackground = true,

                // Give the lock watchdog a recognizable name.
                Name = "Watchdog deadlock test"
            }
            .Start();

            // The UI thread sleeps forever while holding the lock, so the worker's lock attempt
            // never returns.
            lock (ContendedLock)
            {
                uiThreadHasLock.Set();
                Thread.Sleep(Timeout.Infinite);
            }
        }

        protected override void OnUpdate()
        {
            Enabled = true;
            Visible = true;
        }
    }
}
