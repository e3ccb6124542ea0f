/*
 * Gives collection items undo support by taking snapshots of their serialized state. Save captures
 * the object through its ISerializable data. Restore feeds the captured SerializationInfo back
 * into SetObjectData. AddSimpleHistory records one history entry for this item inside a named undo
 * group.
 */
namespace Zaldaren.DataModel.History;

using System;
using System.Runtime.Serialization;

using Collections;
using Design;
using Model;
using Undo;

[Serializable]
public abstract class HistoryCollectionItem<TModel> : CollectionItem<TModel>, IHistoryData where TModel : CollectionItemModel, new()
{
    // constructors
    protected HistoryCollectionItem()
    {
    }

    protected HistoryCollectionItem(TModel model) : base(model)
    {
    }

    protected HistoryCollectionItem(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    protected void AddSimpleHistory(string actionName)
    {
        // With no undo manager, the null-conditional yields null and nothing is recorded. The
        // group is disposed when the method returns, after the entry has been added.
        using var undoGroup = UndoManager?.BeginUndoGrouping(actionName);
        if (undoGroup == null) return;

        undoGroup.Add(new Zaldaren.History.SimpleHistoryData(this));
    }

    public void AddHistory(string actionName)
    {

    }

    public virtual IHistoryState Save()
    {
        return Zaldaren.History.HistoryState.FromISerializable(this, true);
    }

    public virtual void Restore(IHistoryState state)
    {
        if (state == null) throw new ArgumentNullException(nameof(state));

        // The second StreamingContext argument fills its Additional slot, so SetObjectData
        // overrides can reach the history state object through the context.
        SetObjectData(state.Info, new StreamingContext(StreamingContextStates.Other, state));
    }
}
