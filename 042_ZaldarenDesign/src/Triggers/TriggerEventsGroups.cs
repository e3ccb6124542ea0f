/*
 * Five trigger event groups, described through TriggerEventsGroupsInfo as localizable
 * descriptions.
 */
using Zaldaren.Attributes;

namespace Zaldaren.Design.Triggers;

[LocalizableDescription(typeof(TriggerEventsGroupsInfo))]
public enum TriggerEventsGroups
{
    ClickEvents,
    ObjectEvents,
    ControlEvents,
    TimeLineEvents,
    DragDropEvents
}
