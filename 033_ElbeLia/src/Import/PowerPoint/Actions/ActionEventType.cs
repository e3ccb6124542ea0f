/*
 * Names two mouse event kinds: click and over.
 */
namespace ElbeLia.Import.PowerPoint.Actions;

internal enum ActionEventType
{
    MouseClick,
    MouseOver
}
