using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Autofac;
using Zaldaren.Collections;
using Zaldaren.Configuration;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;

namespace Zaldaren.History;

/// <summary>
/// A saved list whose changes can be undone: it snapshots itself for the history (Save) and
/// takes a snapshot back (Restore). Lists that record undo steps say so with
/// IsUndoManagerAvailable.
/// </summary>
[Serializable]
public class HistoryCollectionBase<T> : SerializedCollectionBase<T>, IHistoryCollectionBase<T>, IHistoryData, IUndoRedoObject
{
    public HistoryCollectionBase()
    {
    }

    protected HistoryCollectionBase(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public HistoryCollectionBase(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    public HistoryCollectionBase(System.Collections.Generic.IEnumerable<T> collection) : base(collection)
    {
    }

    /// <summary>
    /// Copy constructor: each item is copied through ObjectCloner with the same options, or kept
    /// as it is with PreserveCollectionValueReferences.
    /// </summary>
    public HistoryCollectionBase(HistoryCollectionBase<T> other, CopyOptions copyOptions)
    {
        AddCopiedItems(other.Select(item => copyOptions.HasFlag(CopyOptions.PreserveCollectionValueReferences)
            ? item
            : ObjectCloner.CloneMember(item, copyOptions)));
    }

    protected virtual bool IsUndoManagerAvailable => false;

    public virtual bool CanRegisterUndo => true;

    public virtual string UndoActionName => null;

    /// <summary>
    /// When true, each change records the list as it was before in the open undo step, or in a
    /// step of its own when none is open.
    /// </summary>
    protected virtual bool AutoCommitOnChange => false;

    /// <summary>
    /// The undo manager of the open document.
    /// </summary>
    public IUndoManager UndoManager => ContainerFactoryBase.Container?.ResolveOptional<IUndoManagerProvider>()?.UndoManager;

    protected override void OnChange(CollectionChangeReason reason, T value)
    {
        if (AutoCommitOnChange && !IsUpdating)
        {
            using var undo = UndoManager?.BeginUndoGrouping(UndoActionName);
            undo?.Add(this);
        }

        base.OnChange(reason, value);
    }

    public virtual IHistoryState Save()
    {
        return HistoryState.FromISerializable(this, true);
    }

    public virtual void Restore(IHistoryState state)
    {
        if (state == null) throw new ArgumentNullException(nameof(state));

        RestoreObjectState(state);
    }

    /// <summary>
    /// Reads the snapshot back as an in-memory deserialization; the state travels in the
    /// context.
    /// </summary>
    protected virtual void RestoreObjectState(IHistoryState state)
    {
        SetObjectData(state.Info, new StreamingContext(StreamingContextStates.Other, state));
        OnDeserialization(state);
    }
}
