/*
 * A named undo group holding a list of history items, with separate undo and redo contexts. Track
 * takes an IHistoryData and returns an IHistoryItem for it.
 */
using System.Collections.Generic;
using Zaldaren.Undo;

namespace Zaldaren.Model;

internal interface IHistoryAction: IUndoGroup
{
    string Name { get; set; }

    List<IHistoryItem> Items { get; }
    
    IUndoGroupContext UndoContext { get; set; }
    
    IUndoGroupContext RedoContext { get; set; }

    void Undo();

    void Redo();

    IHistoryItem Track(IHistoryData data);
}
