/*
 * Start and stop events that bracket the load of the publish dialog.
 */
using System;

namespace Zaldaren.Diagnostics
{
    public partial interface IPublishDialogEventSource : IDisposable, IEventSource
    {
        void LoadStart();
        void LoadStop();
    }
}
