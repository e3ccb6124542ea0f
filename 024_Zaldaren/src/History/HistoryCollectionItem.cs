using System;
using System.Runtime.Serialization;
using Zaldaren.Collections;
using Zaldaren.Model;

namespace Zaldaren.History;

/// <summary>
/// A list item that takes part in undo: it saves and restores its state as its serialized object
/// data (the model-backed items use <see cref="Zaldaren.DataModel.History.HistoryCollectionItem{TModel}"/>).
/// </summary>
[Serializable]
public abstract class HistoryCollectionItem : CollectionItem, IHistoryData
{
    protected HistoryCollectionItem()
    {
    }

    protected HistoryCollectionItem(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    /// <summary>
    /// Records this item's state in an undo group named actionName; nothing is recorded without an
    /// undo manager.
    /// </summary>
    public void AddHistory(string actionName)
    {
        using var undoGroup = UndoManager?.BeginUndoGrouping(actionName);
        undoGroup?.Add(new SimpleHistoryData(this));
    }

    public virtual IHistoryState Save()
    {
        return HistoryState.FromISerializable(this, true);
    }

    public virtual void Restore(IHistoryState state)
    {
        if (state == null) throw new ArgumentNullException(nameof(state));

        // As in the model-backed items: the state rides in the streaming context.
        SetObjectData(state.Info, new StreamingContext(StreamingContextStates.Other, state));
    }
}
