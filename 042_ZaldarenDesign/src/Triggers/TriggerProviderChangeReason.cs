/*
 * Seven reasons that can accompany a trigger provider change.
 */
namespace Zaldaren.Design.Triggers;

public enum TriggerProviderChangeReason
{
    Selected,
    Add,
    Remove,
    MoveUp,
    MoveDown,
    TriggerAdded,
    TriggerRevomed
}
