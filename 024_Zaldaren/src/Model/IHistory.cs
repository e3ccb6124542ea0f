/*
 * An IUndoManager with undo and redo counts and enumerators. It also offers Add with an optional
 * group context, plus Pop and InternalCommit.
 */
using Zaldaren.Undo;

namespace Zaldaren.Model;

public interface IHistory: IUndoManager
{
    HistoryUndoEnumerator GetUndoEnumerator();

    HistoryUndoEnumerator GetRedoEnumerator();
    
    int UndoCount { get; }

    int RedoCount { get; }

    void InternalCommit();

    object Pop();

    void Add(IHistoryData data, IUndoGroupContext context = null);
}
