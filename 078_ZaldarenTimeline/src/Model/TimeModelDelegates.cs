/*
 * Delegate types for context time changes, passing old and new values, plus context events and
 * selection changes.
 */
using Zaldaren.Timeline.Interfaces.Model;

namespace Zaldaren.Timeline.Model
{
    public delegate void TimeChangedHandler(ITimeLayerContext context, int oldtime, int newtime);

    public delegate void TimeLayerContextEvent(object sender, TimeLayerContextEventArgs e);

    public delegate void TimeLayerContextSelectionChangeEventHandler(object sender, TimeLayerContextSelectionChangeEventArgs e);
}
