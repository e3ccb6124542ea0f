/*
 * Wraps an IShape so the dial rules can inspect and change it. Most members pass straight through
 * to the shape. Parent and Children build new wrappers on each access. The drag and drop checks
 * also look at hover and drop triggers.
 */
namespace Zaldaren.Design.Shapes.Controls.Dials;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;

public class DialConvertibleShapeWrapper(IShape shape) : IDialConvertible, IHistoryDataWrapper, IDialConversionMetaData
{
    private readonly IShape shape = shape ?? throw new ArgumentNullException(nameof(shape));

    public Type ShapeType => this.shape.GetType();
    public IHistoryData HistoryData => this.shape;

    public IDialConvertible? Parent => shape.Parent == null
        ? null
        : new DialConvertibleShapeWrapper(shape.Parent);


    /// <summary>
    /// Select is deferred, so wrappers are built during enumeration and again on each enumeration;
    /// a null child list gives null, not an empty sequence.
    /// </summary>
    public IEnumerable<IDialConvertible>? Children =>
        shape.Children == null
            ? null
            : shape.Children.AsReadOnly().Select(s => new DialConvertibleShapeWrapper(s));

    public void LayoutChildren()
    {
        if (this.shape is IGroup group)
        {
            group.LayoutChildren();
        }
    }

    public void OnMoved(MoveReason moveReason)
    {
        shape.OnMoved(moveReason);
    }

    /// <summary>
    /// Any trigger whose string event is exactly OnHover makes the shape count as a drag item, even
    /// when its own flag is false.
    /// </summary>
    public bool IsDragItem => shape.IsDragItem ||
                              shape.Triggers.Any(trigger => trigger.Data.OnStringEvent == "OnHover");

    /// <summary>
    /// Also true when any shape on the same slide has an OnHover or OnDrop trigger listing this
    /// shape's Guid; this scans every trigger on the slide.
    /// </summary>
    public bool IsDropTarget => shape.IsDropTarget() || shape.Slide.Shapes.Any(shapeOnSlide => ShapeOnSlideHasDropTargetTrigger(shapeOnSlide, shape.Guid));

    private static bool ShapeOnSlideHasDropTargetTrigger(IShape shapeOnSlide, Guid targetShapeGuid)
    {
        return shapeOnSlide.Triggers.Any(
            trigger =>
                (trigger.Data.OnStringEvent == "OnHover" && trigger.Data.HoverObjectGuids.Contains(targetShapeGuid)) ||
                (trigger.Data.OnStringEvent == "OnDrop" && trigger.Data.DropObjectGuids.Contains(targetShapeGuid))
        );
    }

    public bool IsStateShape => shape.IsStateShape;

    public bool IsPartOfState => shape.IsPartOfState;

    public ISlideBase? Slide => shape.Slide;

    public bool Selected => shape.Selected;

    public bool HasChildren => shape.HasChildren;

    public IDialData DialData => shape.DialData;

    public float Rotation { get => shape.Rotation; set => shape.Rotation = value; }


    /// <summary>
    /// Shapes without IDialConversionMetaData count as convertible.
    /// </summary>
    public bool CanConvertToDial => (shape as IDialConversionMetaData)?.CanConvertToDial ?? true;
    /// <summary>
    /// Handlers live on the wrapped shape, so a handler added through one wrapper can be removed
    /// through another wrapper of the same shape.
    /// </summary>
    public event EventHandler? LocationChanged
    {
        add => shape.LocationChanged += value;
        remove => shape.LocationChanged -= value;
    }

    public RectangleF Location => shape.Location;
    public IShapeLayer? Layer => shape.Layer;

    public IDialPainter? StylePainter => (shape as IDial)?.StylePainter;
    public void ConvertToDial() => shape.ConvertToDial();
    public void RemoveDial() => shape.RemoveDial();
    public IDialData GetDefaultShapeDialData() => shape.GetDefaultShapeDialData();
}
