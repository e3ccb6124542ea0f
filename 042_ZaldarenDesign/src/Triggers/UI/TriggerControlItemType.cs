/*
 * Marks a trigger control row as a trigger, a shape header or a group header.
 */
namespace Zaldaren.Design.Triggers.UI;

public enum TriggerControlItemType
{
    IsTrigger,
    IsShapeHeader,
    IsGroupHeader
}
