/*
 * Holds drag-and-drop snap settings and persists them three ways: as XML attributes, through
 * ISerializable, and as undo history built on the same serialization. Save captures state through
 * GetObjectData, and Restore reapplies it through SetObjectData. The key names written and read on
 * each route must therefore stay matched.
 */
using System;
namespace Zaldaren.Design;

using System.Runtime.Serialization;
using System.Xml.Linq;
using Enums = Zaldaren.Enums;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;

[Serializable]
public sealed class DragDropProperties : IDragDropProperties, IHistoryData, ISerializable
{
    /// <summary>
    /// Snapping defaults to on and to center; these field defaults apply only when no reader
    /// overwrites them.
    /// </summary>
    private bool snap = true;
    private Enums.DragDropSnapLocation snapLocation = Enums.DragDropSnapLocation.SnapToCenter;
    private int snapX;
    private int snapY;
    private int margin;
    private bool dragreturn;
    private Enums.DragDropAlign align;

    /// <summary>
    /// Public constructor
    /// </summary>
    public DragDropProperties()
    {
    }

    /// <summary>
    /// Copies all seven settings field by field.
    /// </summary>
    public DragDropProperties(DragDropProperties other, CopyOptions copy)
    {
        snap = other.snap;
        snapLocation = other.snapLocation;
        snapX = other.snapX;
        snapY = other.snapY;
        margin = other.margin;
        dragreturn = other.dragreturn;
        align = other.align;
    }

    /// <summary>
    /// Every attribute is read at once, so the element must contain all seven attributes.
    /// </summary>
    public DragDropProperties(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
    {
        ReadXElement(xelement, context);
    }

    public bool Snap
    {
        get => this.snap;

        set => this.snap = value;
    }

    public Enums.DragDropSnapLocation SnapLocation
    {
        get => this.snapLocation;

        set => this.snapLocation = value;
    }

    public int SnapX
    {
        get => this.snapX;

        set => this.snapX = value;
    }

    public int SnapY
    {
        get => this.snapY;

        set => this.snapY = value;
    }

    public int Margin
    {
        get => this.margin;

        set => this.margin = value;
    }

    public bool DragReturn
    {
        get => this.dragreturn;

        set => this.dragreturn = value;
    }

    public Enums.DragDropAlign Align
    {
        get => this.align;

        set => this.align = value;
    }

    public IHistoryState Save()
    {
        // History state is built from GetObjectData, so any new field must be added there and in
        // SetObjectData.
        return HistoryState.FromISerializable(this);
    }

    public void Restore(IHistoryState state)
    {
        // The history state travels as the context's additional data while its info is read back
        // by SetObjectData.
        var context = new StreamingContext(StreamingContextStates.Other, state);
        SetObjectData(state.Info, context);
    }

    public XElement CreateXElement(Zaldaren.Runtime.Serialization.IXWriter writer, XName name)
    {
        // XML uses the short names snapLoc and retn, unlike the serialization keys, so
        // ReadXElement must use the same spellings.
        return new XElement(name,
        new XAttribute("snap", this.snap),
            Zaldaren.Runtime.Serialization.EnumValue.ToXAttribute("snapLoc", this.snapLocation),
            new XAttribute("snapX", this.snapX),
            new XAttribute("snapY", this.snapY),
            new XAttribute("margin", this.margin),
            new XAttribute("retn", this.dragreturn),
            Zaldaren.Runtime.Serialization.EnumValue.ToXAttribute("align", this.align)
            );
    }

    public void ReadXElement(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
    {
        // Explicit casts of a missing attribute to bool or int throw, and badly formatted text
        // throws FormatException.
        this.snap = (bool)xelement.Attribute("snap");
        this.snapLocation = xelement.Attribute<Enums.DragDropSnapLocation>("snapLoc");
        this.snapX = (int)xelement.Attribute("snapX");
        this.snapY = (int)xelement.Attribute("snapY");
        this.margin = (int)xelement.Attribute("margin");
        this.dragreturn = (bool)xelement.Attribute("retn");
        this.align = xelement.Attribute<Enums.DragDropAlign>("align");
    }

    //------------------------------------------------------------
    // Constructors
    //------------------------------------------------------------

    #region Constructors

    /// <summary>
    /// Constructor for deserialization
    /// </summary>
    public DragDropProperties(SerializationInfo info, StreamingContext context) 
    { 
        // Deserialization delegates to SetObjectData, the same path history restore uses.
        SetObjectData(info, context);
    }

    public void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        // Missing keys fall back to snap on, SnapToCenter, zeros, and drag return on, which
        // differs from the field default of false.
        this.snap = info.GetBoolean("snap", true);
        this.snapLocation = info.TryGetValue("snapLocation", Enums.DragDropSnapLocation.SnapToCenter);
        this.snapX = info.GetInt16("snapX", 0);
        this.snapY = info.GetInt16("snapY", 0);
        this.margin = info.GetInt16("margin", 0);
        this.dragreturn = info.GetBoolean("dragreturn", true);

        // File contexts read align against another enum's default and cast it to DragDropAlign;
        // all other contexts default to Top.
        if (context.State == StreamingContextStates.File)
        {
            this.align = (Enums.DragDropAlign)info.GetValue("align", Bridgewater.Player.Objects.StageObjects.eObjectAlign.top);
        }
        else
        {
            this.align = info.GetValue("align", Enums.DragDropAlign.Top);
        }
    }

    #endregion

    #region ISerializable Members

    //------------------------------------------------------------
    // ISerializable Members
    //------------------------------------------------------------

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        // Keys here must match those read in SetObjectData for both serialization and history
        // restore.
        info.AddValue("snap", this.snap);
        info.AddValue("snapLocation", this.snapLocation);
        info.AddValue("snapX", this.snapX);
        info.AddValue("snapY", this.snapY);
        info.AddValue("margin", this.margin);
        info.AddValue("dragreturn", this.dragreturn);
        info.AddValue("align", this.align);
    }
    #endregion
}
