/*
 * Minimal update notifier whose NotifyUpdated raises Updated with empty event arguments.
 */
using System;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides
{
    internal sealed class Updateable : INotifyUpdated, IUpdateable
    {
        public event EventHandler Updated;

        public void NotifyUpdated()
        {
            Updated?.Invoke(this, EventArgs.Empty);
        }
    }
}
