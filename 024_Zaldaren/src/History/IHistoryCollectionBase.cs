using Zaldaren.Collections;
using Zaldaren.Model;
using Zaldaren.Undo;

namespace Zaldaren.History;

/// <summary>
/// A saved list whose changes can be undone (HistoryCollectionBase): the model's collections are
/// handed on through it.
/// </summary>
public interface IHistoryCollectionBase<T> : ISerializedCollectionBase<T>, IHistoryData, IUndoRedoObject
{
    IUndoManager UndoManager { get; }
}
