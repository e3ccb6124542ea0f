/*
 * Offers one activity, Load, which brackets a span with the source's LoadStart and LoadStop
 * events; the stateless Create overload is used because neither event takes arguments.
 */
using System.Diagnostics.Tracing;

namespace Zaldaren.Diagnostics.Instrumentation
{
    public sealed class PlayerSettingsDialogActivities : Activities<PlayerSettingsDialogEventSource>
    {
        public PlayerSettingsDialogActivities(PlayerSettingsDialogEventSource eventSource) : base(eventSource)
        {

        }

        public IActivity Load()
        {
            return Create(
                eventSource => eventSource.LoadStart(),
                eventSource => eventSource.LoadStop(),
                nameof(Load));
        }
    }
}
