/*
 * Keeps a shape's ordered child shapes, records each insert, remove and move for undo, and keeps
 * each child's Parent and the owner's layout in step. Children persist only as Guids:
 * serialization, XML and copying leave a Guid list in serializedList, and RebuildChildCollection
 * later resolves those Guids through the owner's Slide into shapes. Restore applies a history
 * snapshot, rebuilds, then runs the insert and remove completion steps for the difference between
 * the old and new children. The children are also exposed as a read-only IList<ITime>, whose
 * mutating members all throw NotSupportedException.
 */
using Zaldaren.Collections;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Layout;
using Zaldaren.History;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Undo;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Model;
using Zaldaren.Runtime;


namespace Zaldaren.Design;

[Serializable]
public sealed class ChildCollection : ArrangedElementCollection<IShape>, IChildCollection, IXSerializable, IRequireUpdatesAfterCopy, IList<ITime>, IHistoryData
{
    /// <summary>
    /// The owner; Guids can only be resolved once it and its Slide are set.
    /// </summary>
    private IShape shape;
    /// <summary>
    /// Last Guid list taken from serializedList; it stays after serializedList is cleared.
    /// </summary>
    private Guid[] guids;
    /// <summary>
    /// Pending Guids waiting to be resolved; null means there is nothing to rebuild.
    /// </summary>
    private ArrayList serializedList;


    /// <summary>
    /// Opens an undo group named after the calling member and adds this collection to it; with no
    /// shape or undo manager the group is null and nothing is recorded.
    /// </summary>
    void RegisterUndo([CallerMemberName] string actionName = null)
    {
        IHistoryData history = this;
        using (IUndoGroup group = Shape?.UndoManager?.BeginUndoGrouping(actionName))
        {
            group?.Add(history);
        }
    }

    protected override bool AllowDups => false;

    protected override void OnInsert(IShape value)
    {
        // Recorded before the base insert runs; OnRemove and OnMove follow the same order.
        RegisterUndo();
        base.OnInsert(value);
    }

    protected override void OnInsertComplete(IShape value)
    {
        base.OnInsertComplete(value);
        value.Parent = Shape;
        Shape.NotifyChildAdded(value);
    }

    protected override void OnRemove(IShape value)
    {
        RegisterUndo();
        base.OnRemove(value);
    }

    protected override void OnRemoveComplete(IShape value)
    {
        base.OnRemoveComplete(value);
        // A shape whose Parent already points elsewhere keeps that parent and no removal is
        // notified.
        if (value is IShape shape && shape.Parent == Shape)
        {
            shape.Parent = null;
            Shape.NotifyChildRemoved(shape);
        }
    }

    protected override void OnMove(IShape value)
    {
        RegisterUndo();
        base.OnMove(value);
    }

    protected override void OnChange(CollectionChangeReason reason, IShape value)
    {
        base.OnChange(reason, value);
        // Layout is suspended at the start of each change outside a batch update; OnChangeComplete
        // resumes it.
        if (!IsUpdating)
            Shape?.SuspendLayout();
    }

    private void MakeDirty()
    {
        if (Shape?.Shapes is not null)
            Shape.Shapes.MakeDirty();
    }

    protected override void OnChangeComplete(CollectionChangeReason reason, IShape value)
    {
        base.OnChangeComplete(reason, value);
        // Marks the shape and layer collections dirty, reinitialises layout, resumes it without an
        // immediate layout, then lays out the owner for the changed child.
        if (!IsUpdating)
        {
            MakeDirty();
            if (Shape is { })
            {
                if (Shape.Shapes is { })
                {
                    if (Shape.Shapes.Layers is not null)
                        (Shape.Shapes.Layers as ShapeLayers).MakeDirty();
                }

                Shape.InitLayout();
                Shape.ResumeLayout(false);
                LayoutTransaction.DoLayout(Shape as IArrangedElement, value as IArrangedElement, "Parent");
            }
        }
    }

    public IShape Shape
    {
        get => shape;
        set => shape = value;
    }

    public Guid[] Guids => guids ?? Array.Empty<Guid>();

    private ChildCollection() { }

    public ChildCollection(IShape shape) => this.shape = shape;

    /// <summary>
    /// Only the Guids are kept; shape stays null, so children are resolved later by
    /// UpdateAfterCopy.
    /// </summary>
    public ChildCollection(ChildCollection other, CopyOptions copyOptions) => serializedList = new ArrayList(ObjectCloner.CloneMember(other.Guids, copyOptions));

    public ChildCollection(XElement xelement, IXContext context) => ReadXElement(xelement, context);

    public XElement CreateXElement(IXWriter writer, XName name)
    {
        // Writes one "g" element holding each child's Guid, in order.
        return AsReadOnly().ToList().CreateXElement(name, item => new XElement((XName)"g", item.Guid));
    }

    public void ReadXElement(XElement xelement, IXContext context)
    {
        serializedList = new ArrayList(xelement.ToList(item => (Guid)item));
        if (context != null)
        {
            // Resolution waits for the context's Deserialized event; without a context it waits
            // for a later OnDeserialization or UpdateAfterCopy call.
            context.Deserialized += (s, e) => OnDeserialization(s);
        }
    }

    private ChildCollection(SerializationInfo info, StreamingContext context)
    {
        SetObjectData(info, context);
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        var readOnlyList = AsReadOnly();
        var list = new ArrayList(readOnlyList.Count);
        foreach (var item in readOnlyList)
        {
            list.Add(item.Guid);
        }
        // SetObjectData reads the same "list" key.
        info.AddValue("list", list);
    }

    public IHistoryState Save()
    {
        return HistoryState.FromISerializable(this, true);
    }

    public void Restore(IHistoryState state)
    {
        var oldList = AsReadOnly();

        var context = new StreamingContext(StreamingContextStates.Other, state);

        // The children before and after this rebuild are compared below.
        SetObjectData(state.Info, context);
        OnDeserialization(state);

        var newList = AsReadOnly();

        foreach (var shape in oldList)
        {
            if (!newList.Contains(shape))
            {
                // The completion steps are called directly rather than OnRemove or OnInsert, so
                // restoring does not register a new undo step.
                OnRemoveComplete(shape);
            }
        }

        foreach (var shape in newList)
        {
            if (!oldList.Contains(shape))
            {
                OnInsertComplete(shape);
            }
        }
    }

    public void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        serializedList = (ArrayList)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, "list", typeof(ArrayList));
    }

    public override void OnDeserialization(object sender)
    {
        // With a slide and pending Guids the collection is rebuilt; otherwise, only while undoing
        // or redoing, resolvable shapes not yet present are added through Add, while false or null
        // does nothing.
        if (Shape?.Slide is not null && serializedList is not null)
        {
            RebuildChildCollection();
        }
        else
        {
            switch (shape?.UndoManager?.IsUndoingOrRedoing)
            {
                case true:
                    foreach (var guid in Guids)
                    {
                        var item = Shape?.Slide?.GetShape(guid);
                        if (item != null && !Contains(item))
                        {
                            Add(item);
                        }
                    }
                    break;
            }
        }
        base.OnDeserialization(sender);
    }

    public void UpdateAfterCopy()
    {
        RebuildChildCollection();
    }

    private void RebuildChildCollection()
    {
        if (serializedList is null)
            return;

        // Set before the Slide check, so Guids reports the pending list even when it cannot be
        // resolved yet.
        guids = (Guid[])serializedList.ToArray(typeof(Guid));

        if (Shape?.Slide is null)
            return;

        using (WriteLock)
        {
            ClearFromWriteLock();

            var list = new List<IShape>();
            // Guids with no shape on the slide are skipped and order is kept: [g1, g2, g3] with g2
            // missing gives [s1, s3].
            foreach (var item in serializedList)
            {
                var shape = Shape.Slide.GetShape((Guid)item);
                if (shape is not null)
                {
                    list.Add(shape);
                }
            }
            AddRangeFromWriteLock(list);
            // Parents are assigned while layout is suspended, and finally resumes it even if a
            // setter throws.
            Shape.SuspendLayout();
            try
            {
                // set the shape.Parent to the Shape
                foreach (var shape in (IEnumerable<IShape>)this)
                {
                    shape.Parent = Shape;
                }
            }
            finally
            {
                Shape.ResumeLayout(false);
            }
        }

        // Cleared so later calls do nothing until new Guids arrive.
        serializedList = null;

    }

    public void Paste()
    {
        // Dropping pending Guids stops a later rebuild from replacing the current children.
        serializedList = null;
    }

    int IList<ITime>.IndexOf(ITime item)
    {
        // A non-shape item becomes null before the lookup.
        return IndexOf(item as IShape);
    }

    void IList<ITime>.Insert(int index, ITime item)
    {
        throw new NotSupportedException();
    }

    void IList<ITime>.RemoveAt(int index)
    {
        throw new NotSupportedException();
    }

    ITime IList<ITime>.this[int index]
    {
        get => this[index] as ITime;
        set => throw new NotSupportedException();
    }

    void ICollection<ITime>.Add(ITime item)
    {
        throw new NotSupportedException();
    }

    void ICollection<ITime>.Clear()
    {
        throw new NotSupportedException();
    }

    bool ICollection<ITime>.Contains(ITime item)
    {
        return Contains(item as IShape);
    }

    void ICollection<ITime>.CopyTo(ITime[] array, int arrayIndex)
    {
        ToArray().CopyTo(array, arrayIndex);
    }

    int ICollection<ITime>.Count => Count;

    bool ICollection<ITime>.IsReadOnly => true;

    bool ICollection<ITime>.Remove(ITime item)
    {
        throw new NotSupportedException();
    }

    IEnumerator<ITime> IEnumerable<ITime>.GetEnumerator()
    {
        // Yields only children that implement ITime, from a list built when enumeration starts.
        return new ITimeEnumerator(AsReadOnly().OfType<ITime>().ToList());
    }
    IEnumerator IEnumerable.GetEnumerator()
    {
        return new ITimeEnumerator(AsReadOnly().OfType<ITime>().ToList());
    }
}
