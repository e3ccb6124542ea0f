/*
 * Tool exposing the name used for its undoable action.
 */
namespace ElbeLia.AI.Chat.Tools;

internal interface ISupportUndo
{
    string UndoActionName { get; }
}
