/*
 * Relays a window's outcome: Accept raises Accepted and Cancel raises Canceled, synchronously, to
 * the current subscribers. Nothing is stored, so anyone subscribing later misses earlier signals.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    using System;

    internal class WindowState : IWindowState
    {
        public event EventHandler Accepted;

        public event EventHandler Canceled;

        public void Accept()
        {
            NotifyAccepted();
        }

        public void Cancel()
        {
            NotifyCanceled();
        }

        private void NotifyAccepted()
        {
            OnAccepted(EventArgs.Empty);
        }

        private void OnAccepted(EventArgs eventArgs) => Accepted?.Invoke(this, eventArgs);

        private void NotifyCanceled()
        {
            OnCanceled(EventArgs.Empty);
        }

        private void OnCanceled(EventArgs eventArgs) => Canceled?.Invoke(this, eventArgs);
    }
}
