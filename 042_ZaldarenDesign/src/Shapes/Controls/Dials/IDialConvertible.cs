using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Model;

namespace Zaldaren.Design.Shapes.Controls.Dials;

/// <summary>
/// A shape that can act as a dial, or as part of one, within a parent and child tree.
/// </summary>
public interface IDialConvertible : IHistoryDataWrapper, IDialConversionMetaData
{

    public IDialData DialData { get; }

    public Type ShapeType { get; }

    /// <summary>
    /// Parent and Children form the dial tree; HasChildren is reported separately from Children.
    /// </summary>
    public IDialConvertible Parent { get; }

    public IEnumerable<IDialConvertible> Children { get; }

    /// <summary>
    /// Represents the rotating shape of a traditional dial. If a value is defined then this shape should be dragged
    /// to change the value of the dial.
    /// </summary> 
    public bool IsDragItem { get; }

    /// <summary>
    /// Represents the target that is being rotated when a drawing tool is dragged around it. If not defined then no
    /// drop target will be highlighted and the drag item should not be detected and the user will not be able to drag 
    /// the dial.
    /// </summary>
    // ReSharper disable once UnusedMemberInSuper.Global
    public bool IsDropTarget { get; }

    public bool IsStateShape { get; }

    public bool IsPartOfState { get; }

    public ISlideBase Slide { get; }

    public bool Selected { get; }

    public bool HasChildren { get; }

    /// <summary>
    /// Bounds in stage coordinates; LocationChanged fires when they change.
    /// </summary>
    public RectangleF Location { get; }
    public IShapeLayer Layer { get; }

    public float Rotation { get; set; }
    public IDialPainter StylePainter { get; }

    public event EventHandler LocationChanged;

    /// <summary>
    /// ConvertToDial and RemoveDial switch the shape into and out of dial behaviour.
    /// </summary>
    public void ConvertToDial();

    public void RemoveDial();

    /// <summary>
    /// Dial settings a fresh dial of this shape type starts with.
    /// </summary>
    public IDialData GetDefaultShapeDialData();

    public void LayoutChildren();

    /// <summary>
    /// Moves are reported with their reason so the dial can lay out its parts to match.
    /// </summary>
    public void OnMoved(Zaldaren.Drawing.Imaging.MoveReason moveReason);
}
