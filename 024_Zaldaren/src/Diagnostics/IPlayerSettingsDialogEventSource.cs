/*
 * Start and stop events that bracket the load of the player settings dialog.
 */
using System;

namespace Zaldaren.Diagnostics
{
    public partial interface IPlayerSettingsDialogEventSource : IDisposable, IEventSource
    {
        void LoadStart();
        void LoadStop();
    }
}
