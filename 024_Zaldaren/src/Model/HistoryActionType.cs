/*
 * None is 0 and therefore the default, followed by Undo at 1 and Redo at 2.
 */
namespace Zaldaren.Model;

public enum HistoryActionType
{
    None,
    Undo,
    Redo
}
