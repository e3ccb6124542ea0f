/*
 * One undoable entry: its IHistoryData plus Undo and Redo methods.
 */
namespace Zaldaren.Model;

public interface IHistoryItem
{
    IHistoryData Data { get; }

    void Undo();

    void Redo();
}
