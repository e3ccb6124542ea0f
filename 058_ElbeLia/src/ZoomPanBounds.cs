/*
 * Holds the rectangle a zoom-pan slide shows, plus a Guid that identifies it. An empty stored
 * rectangle means the default: reading Bounds then yields the full project output size from the
 * owning slide, so Slide must be set before reading. Binary serialization, XML and history
 * save/restore all write and read these two fields. The resize interface snapshots only the
 * rectangle.
 */
using Zaldaren;
using Zaldaren.History;
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Slides;

namespace ElbeLia;

[Serializable]
public sealed class ZoomPanBounds : IZoomPanBounds, IResizeable, IXElementCreator, IHistoryData, ISerializable
{
    private IStorylineZoomPanSlideBase slide;

    public IStorylineZoomPanSlideBase Slide 
    {
        get
        {
            return slide;
        }
        set
        {
            slide = value;
        }
    }

    private Guid guid;

    private RectangleF bounds;

    public RectangleF Bounds
    {
        get
        {
            return GetBoundsCore();
        }
        set
        {
            // This compares against the derived value. While the field is empty, assigning a
            // rectangle equal to the full output size stores nothing, so the bounds keep following
            // the output size.
            if (Bounds != value)
                SetBoundsCore(value);
        }
    }

    public Guid Guid
    {
        get { return guid; }
    }

    public ZoomPanBounds(IStorylineZoomPanSlideBase slide)
    {
        Slide = slide;
        guid = Guid.NewGuid();
    }

    /// <summary>
    /// Copies the rectangle and keeps the same Guid; Slide is left unset here.
    /// </summary>
    public ZoomPanBounds(ZoomPanBounds other, CopyOptions copyOptions)
    {
        bounds = other.bounds;
        guid = other.guid;
    }

    private RectangleF GetBoundsCore()
    {
        if (!bounds.IsEmpty)
            return bounds;

        // For example, an output size of 1280 by 720 gives a rectangle at 0,0 that is 1280 wide
        // and 720 high.
        return new RectangleF(0, 0, Slide.Project.OutputSize.Width, Slide.Project.OutputSize.Height);
    }

    private void SetBoundsCore(RectangleF value)
    {
        if (bounds != value)
        {
            bounds = value;
        }
    }

    public void Resize(Size oldSize, Size newSize)
    {
        // Default bounds already follow the output size, so only an explicit rectangle is
        // recalculated by the slide's resize calculator.
        if (bounds.IsEmpty)
            return;

        Bounds = Slide.ResizeCalculator.CalculateBounds(Bounds, false);
    }

    #region Serialization

    private ZoomPanBounds(SerializationInfo info, StreamingContext context)
    {
        SetObjectData(info, context);
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue(nameof(bounds), bounds);
        info.AddValue(nameof(guid), guid);
    }

    public void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        // Missing entries fall back to empty values, and an empty rectangle then reads as the full
        // output size.
        bounds = info.TryGetRectangleF(nameof(bounds), RectangleF.Empty);
        guid = info.TryGetGuid(nameof(guid), Guid.Empty);
    }

    public ZoomPanBounds(XElement xelement, IXContext context)
    {
        ReadXElement(xelement, context);
    }

    public XElement CreateXElement(IXWriter writer, XName name)
    {
        var xelement = new XElement(name,
            new XAttribute("g", guid),
            bounds.CreateXElement("rect"));
        return xelement;
    }

    private void ReadXElement(XElement xelement, IXContext context)
    {
        // Reads back the g attribute and the rect element that CreateXElement writes.
        guid = (Guid)xelement.Attribute("g");
        bounds = xelement.Element("rect").ToRectangleF();
    }

    public IHistoryState Save()
    {
        return HistoryState.FromISerializable(this, true, false);
    }

    public void Restore(IHistoryState state)
    {
        // The history state itself is passed along as the streaming context.
        SetObjectData(state.Info, new StreamingContext(StreamingContextStates.Other, state));
    }

    /// <summary>
    /// Returns the raw field rather than Bounds, so restoring an empty snapshot goes back to the
    /// output-size default.
    /// </summary>
    object IResizeable.Save()
    {
        return bounds;
    }

    void IResizeable.Restore(object state)
    {
        bounds = (RectangleF)state;
    }

    #endregion
}
