/*
 * Places a trigger in the list by its item, its trigger group and its object group.
 */
namespace ElbeLia.Triggers.Internal.ViewModel;

internal interface ITriggerContext
{
    ITriggerItem TriggerItem { get; }
    ITriggerGroup TriggerGroup { get; }
    IObjectGroup TriggerObjectGroup { get; }
}
