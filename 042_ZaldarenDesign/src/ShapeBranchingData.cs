/*
 * Holds a shape's branch target (a GUID) and branching kind, with undo support and three ways to
 * persist them. Each property setter does nothing when the value is unchanged. Otherwise it
 * records this object in the owning shape's undo manager, stores the new value and then tells the
 * shape its scoring data changed. XML uses the "brG" and "type" attributes, while binary
 * serialization and history snapshots use the "branchguid" and "branchingtype" entries. Restore
 * replays a snapshot through SetObjectData and then notifies the shape. A static extension maps
 * each branching kind to a localized description.
 */
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.Collections;
using Zaldaren.Enums;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;
using Zaldaren.Runtime.Serialization;
using System;



namespace Zaldaren.Design;

[Serializable()]
public sealed class ShapeBranchingData : IBranchingData, IXElementCreator, IHistoryData
{
    /// <summary>
    /// Neither the copy constructor nor serialization sets this; it is assigned only through Shape.
    /// While it is null, AddHistory and NotifyChanged do nothing.
    /// </summary>
    private IShape shape;
    private Guid branchguid = Guid.Empty;
    private ShapeBranchingType branchingtype = ShapeBranchingType.NextSlide;
    public ShapeBranchingData()
    {
    }
    /// <summary>
    /// Copies only the branch target and kind, so the new instance has no Shape until one is
    /// assigned.
    /// </summary>
    public ShapeBranchingData(ShapeBranchingData other, CopyOptions copyOptions)
    {
        this.branchguid = other.branchguid;
        this.branchingtype = other.branchingtype;
    }
    public ShapeBranchingData(XElement xelement, IXContext context)
    {
        this.ReadXElement(xelement, context);
    }
    void NotifyChanged()
    {
        this.Shape?.NotifyScoringDataChanged();
    }
    void AddHistory()
    {
        // With no shape the null-conditional yields a null group and no history is recorded. The
        // using declaration disposes the group when the method returns.
        using var group = ((ICollectionItem)this.Shape)?.UndoManager.BeginUndoGrouping(Resources.Properties.Resources.Branching)
        ;

        if (group is null)
        {
            return;
        }

        group.Add(this);
    }
    public Guid BranchGuid
    {
        get
        {
            return this.branchguid;
        }
        set
        {
            if (this.branchguid == value)
            {
                return;
            }

            // History is recorded before the field changes and the notification comes after it, so
            // anything the undo group captures from this object still holds the old value.
            this.AddHistory();
            this.branchguid = value;
            this.NotifyChanged();
        }
    }
    public ShapeBranchingType BranchingType
    {
        get
        {
            return this.branchingtype;
        }
        set
        {
            if (this.branchingtype == value)
            {
                return;
            }

            this.AddHistory();
            this.branchingtype = value;
            this.NotifyChanged();
        }
    }
    public IShape Shape
    {
        get { return this.shape; }
        set { this.shape = value; }
    }
    public void Validate(IBranchList branchList)
    {
    }
    public XElement CreateXElement(IXWriter writer, XName name)
    {


        return new XElement(name,
             new XAttribute("brG", this.branchguid),
                EnumValue.ToXAttribute("type", this.branchingtype));

    }

    public void ReadXElement(XElement xelement, IXContext context)
    {
        // The explicit Guid conversion of an XAttribute throws when the "brG" attribute is absent.
        this.branchguid = (Guid)xelement.Attribute("brG");
        this.branchingtype = xelement.Attribute<ShapeBranchingType>("type");
    }

    /// <summary>
    /// Serialization constructor that reads the same two entry names GetObjectData writes.
    /// </summary>
    internal ShapeBranchingData(SerializationInfo info, StreamingContext context)
            : this()
    {
        this.branchguid = (Guid)Serialization.GetValue(info, "branchguid", typeof(Guid));
        this.branchingtype = (ShapeBranchingType)Serialization.GetValue(info, "branchingtype", typeof(ShapeBranchingType));
    }
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("branchguid", this.branchguid);
        info.AddValue("branchingtype", this.branchingtype);
    }

    public IHistoryState Save()
    {
        // The snapshot is built from the ISerializable data that GetObjectData produces.
        return HistoryState.FromISerializable(this, true);
    }
    public void Restore(IHistoryState state)
    {
        // The history state travels as the StreamingContext's additional context. NotifyChanged
        // follows so the shape sees the restored values.
        this.SetObjectData(state.Info, new StreamingContext(StreamingContextStates.Other, state));
        this.NotifyChanged();
    }
    public void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        var c = Serialization.GetConverter(info);

        var e = info.GetEnumerator();
        // Each entry is offered to the per-entry overload. Entries it does not recognize return
        // false and are ignored.
        while (e.MoveNext())
        {
            this.SetObjectData(e.Current, c, context);
        }
    }
    /// <summary>
    /// Returns true once the entry has been consumed. The GUID entry is tried first, then the
    /// branching type.
    /// </summary>
    bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        if (Serialization.GetGuid(entry, c, "branchguid", ref this.branchguid))
        {
            return true;
        }

        // A non-null result is taken as a match for the "branchingtype" entry.
        if (Serialization.GetValue(entry, "branchingtype") is { } branchingtype)
        {
            this.branchingtype = (ShapeBranchingType)branchingtype;
            return true;
        }

        return false;
    }
}

static class ShapeBranchingTypeInfo
{
    public static string GetDescription(this ShapeBranchingType shapeBranchingType)
    {
        // Any value not listed here throws ArgumentOutOfRangeException rather than returning a
        // default text.
        return shapeBranchingType switch
        {
            ShapeBranchingType.PreviousSlide => Resources.Properties.Resources.PreviousSlide,
            ShapeBranchingType.NextSlide => Resources.Properties.Resources.NextSlide,
            ShapeBranchingType.Slide => Resources.Properties.Resources.Slide,
            ShapeBranchingType.RepeatSlide => Properties.Resources.RepeatSlide,
            ShapeBranchingType.NewSlide => Resources.Properties.Resources.NewSlideUndo,
            ShapeBranchingType.PreviousScene => Resources.Properties.Resources.PreviousScene,
            ShapeBranchingType.NextScene => Resources.Properties.Resources.NextScene,
            ShapeBranchingType.Scene => Properties.Resources.Scene,
            ShapeBranchingType.RepeatScene => Properties.Resources.RepeatScene,
            ShapeBranchingType.Unassigned => Properties.Resources.CapsUnassigned,
            ShapeBranchingType.Finish => Properties.Resources.Finish,
            _ => throw new ArgumentOutOfRangeException(nameof(shapeBranchingType)),
        };
    }
}
