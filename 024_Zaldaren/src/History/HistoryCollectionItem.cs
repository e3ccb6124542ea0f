using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.History;

/// <summary>
/// A list item that takes part in undo: it saves and restores its state as its serialized object
/// data.
/// </summary>
[Serializable]
public abstract class HistoryCollectionItem : CollectionItem, IHistoryData
{
    protected HistoryCollectionItem()
    {
    }

    /// <summary>
    /// A copy takes the other item's Guid; Clone gives it a new one unless PreserveGuid is true.
    /// </summary>
    protected HistoryCollectionItem(HistoryCollectionItem other, CopyOptions copyOptions)
    {
        Guid = other.Guid;
    }

    protected HistoryCollectionItem(XElement xelement, IXContext context)
    {
        ReadXElement(xelement, context);
    }

    protected HistoryCollectionItem(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected void AddSimpleHistory(string actionName)
    {
        // A null undo manager means nothing is recorded; the group is closed at the end of scope.
        using var undoGroup = UndoManager?.BeginUndoGrouping(actionName);
        if (undoGroup == null) return;

        undoGroup.Add(new SimpleHistoryData(this));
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

        // The state travels in the streaming context so restore code can tell this call from file
        // deserialization.
        SetObjectData(state.Info, new StreamingContext(StreamingContextStates.Other, state));
    }
}
