/*
 * A panel shape that takes in shapes placed on it and lets go of child shapes moved off it.
 * AttachEvents subscribes to the current slide's ShapeMoved event and to the static
 * ProjectFile.ShapeSelected event. It is called from Initialize, the copy constructor, OnAdded and
 * OnDeserialization. DetachEvents undoes both subscriptions on removal and on disposal. A resize
 * reported by the slide adds each shape that ShapeIsContained accepts, and OnChildMoved removes
 * children that are no longer contained. During a drag or resize, containment is judged by the
 * mouse cursor against the panel's bounds mapped into stage-control pixels. The allowdrop flag is
 * kept in both XML and binary serialization.
 */
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Collections;
using System;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
namespace Zaldaren.Design.Shapes.Controls
{
    using Resources = Zaldaren.Design.Properties.Resources;

  [Serializable]
  public class DragDropPanel : Panel, IDragDropPanelShape, Dials.IDialConversionMetaData
  {
    /// <summary>
    /// Element name used by XName when this shape is written to XML.
    /// </summary>
    public const string LocalName = "dragDropPnl";
    /// <summary>Gets the type of the element for serialization of declarative state.</summary>
    protected override XName XName => LocalName;

    /// <summary>Prepares this instance for usage.</summary>
    /// <param name="slide">The slide the instance was created on.</param>
    public override void Initialize(ISlideBase slide)
    {
      base.Initialize(slide);
      AttachEvents();
    }
    /// <summary>
    /// Set while the static ShapeSelected handler is subscribed, so that repeated AttachEvents
    /// calls add it only once.
    /// </summary>
    private bool projecteventattached;
    /// <summary>
    /// slideeventattached and _slide record which slide's ShapeMoved event currently holds our
    /// handler, so that it can be removed from that same slide.
    /// </summary>
    private bool slideeventattached;
    private ISlideBase? _slide;
    /// <summary>
    /// When false, shapes from outside the panel are refused by ShapeIsContained and by
    /// AddChildShape.
    /// </summary>
    private bool allowdrop = true;

    public DragDropPanel()
    {
    }

    /// <summary>
    /// Copies the drop flag and subscribes the copy to its own events.
    /// </summary>
    public DragDropPanel(DragDropPanel other, CopyOptions copyOptions) : base(other, copyOptions)
    {
      allowdrop = other.allowdrop;
      AttachEvents();
    }

    public DragDropPanel(XElement xelement, IXContext context) : base(xelement, context)
    { }

    /// <summary>
    /// Click, double-click, right-click and lost-focus are matched case-insensitively and reported
    /// as unsupported. Every other event id is left to the base class.
    /// </summary>
    public override bool SupportsEvent(string eventId)
    {
      if (string.Compare(eventId, "OnClick", StringComparison.OrdinalIgnoreCase) == 0)
      {
        return false;
      }
      if (string.Compare(eventId, "OnDoubleClick", StringComparison.OrdinalIgnoreCase) == 0)
      {
        return false;
      }
      if (string.Compare(eventId, "OnRightClick", StringComparison.OrdinalIgnoreCase) == 0)
      {
        return false;
      }
      if (string.Compare(eventId, "OnLostFocus", StringComparison.OrdinalIgnoreCase) == 0)
      {
        return false;
      }
      return base.SupportsEvent(eventId);
    }

    public override bool SupportsExitAnimation => true;

    public override bool SupportsEmphasisAnimation => true;

    protected override StockImages TimeLayerIconType => StockImages.Design_DragDropPanel;

    protected override Type LayerType => typeof(DragDropPanelLayer);

    public bool AllowDrop
    {
      get => allowdrop;
      set => allowdrop = value;
    }

    public override bool ImmediateEdit => false;

    /// <summary>
    /// A shape whose top-level parent is not this panel is refused at once when drops are disabled.
    /// </summary>
    public override bool ShapeIsContained(IShape shape, bool treatAsChild, MoveReason moveReason)
    {
      if (!ReferenceEquals(shape.TopLevelParent, this) && !allowdrop)
      {
        return false;
      }
      // The cursor test applies only while the shape is being dragged or the move is a resize, and
      // only when ShapeWasResized is false. In every other case the base rule decides.
      if (shape.Layer.IsDragging || moveReason == MoveReason.Resized)
      {
        if (!ShapeWasResized(shape))
        {
          var imageContext = Layer.StageContext;
          var control = imageContext as System.Windows.Forms.Control;
          // The test needs the stage to be a WinForms control and the call to be on its own
          // thread, since it reads the cursor and converts screen points. Otherwise it falls
          // through to the base rule.
          if (control != null && !control.InvokeRequired)
          {
            using (var matrix = imageContext.Matrix)
            {
              if (matrix != null)
              {
                // The cursor position is taken in screen coordinates and converted to the stage
                // control's client pixels.
                var point = System.Windows.Forms.Control.MousePosition;
                point = control.PointToClient(point);
                var bounds = Location;
                // Only the top-left and bottom-right corners go through the stage matrix. The
                // rectangle tested is the axis-aligned box built from those two mapped corners and
                // then rounded to whole pixels.
                var pts = new[] {bounds.Location, new PointF(bounds.Right, bounds.Bottom)};
                matrix.TransformPoints(pts);
                var rect = Rectangle.Round(RectangleF.FromLTRB(pts[0].X, pts[0].Y, pts[1].X, pts[1].Y));
                return rect.Contains(point);
              }
            }
          }
        }
      }
      return base.ShapeIsContained(shape, treatAsChild, moveReason);
    }

    public override string PluralTriggerDescription
    {
      get => Resources.TheScrollingPanels;
    }

    protected override string DefaultTypeName
    {
      get
      {
        return Resources.ScrollingPanel;
      }
    }

    /// <summary>
    /// Compares the current Slide with the one stored in _slide. If they differ, the handler is
    /// removed from the old slide before it is added to the new one, which keeps one subscription
    /// per slide. A null slide just clears the flag.
    /// </summary>
    private void AttachEvents()
    {
      var currentSlideBase = Slide;
      if (!ReferenceEquals(currentSlideBase, _slide))
      {
        if (_slide != null && slideeventattached)
        {
          _slide.ShapeMoved -= slide_ShapeMoved;
        }
        _slide = currentSlideBase;
        if (_slide != null)
        {
          slideeventattached = true;
          _slide.ShapeMoved += slide_ShapeMoved;
        }
        else
        {
          slideeventattached = false;
        }
      }
      if (projecteventattached)
      {
        return;
      }
      // The project subscription is made once and stays until DetachEvents clears the flag.
      projecteventattached = true;
      ProjectFile.ShapeSelected += ProjectFile_ShapeSelected;
    }

    /// <summary>
    /// Clears both flags and _slide, so a later AttachEvents, for example from OnAdded, subscribes
    /// again from scratch.
    /// </summary>
    private void DetachEvents()
    {
      if (projecteventattached)
      {
        ProjectFile.ShapeSelected -= ProjectFile_ShapeSelected;
        projecteventattached = false;
      }
      if (_slide != null && slideeventattached)
      {
        _slide.ShapeMoved -= slide_ShapeMoved;
      }
      slideeventattached = false;
      _slide = null;
    }

    protected override void OnRemoved(EventArgs e)
    {
      base.OnRemoved(e);
      DetachEvents();
    }

    protected override void OnAdded(EventArgs e)
    {
      base.OnAdded(e);
      AttachEvents();
    }

    private void ProjectFile_ShapeSelected(object sender, SlideShapeSelectedEventArgs e)
    {
      // Only selected shapes that are direct children of this panel count. OnChildSelected is
      // raised once with all of them, and not at all when there are none.
      var shapes = e.Slide.SelectedShapes.Where(x => Children.Contains(x)).ToList();
      if (shapes.Count > 0)
      {
        OnChildSelected(new ShapeEventArgs(shapes));
      }
    }

    /// <summary>
    /// Hook for derived panels. It does nothing here.
    /// </summary>
    protected virtual void OnChildSelected(ShapeEventArgs e)
    {
    }

    private void slide_ShapeMoved(object? sender, ShapeMoveEventArgs e)
    {
      // Moves other than Resized are ignored here. Dragged shapes are handled through
      // ShapeIsContained and OnChildMoved.
      if (e.MoveReason != MoveReason.Resized)
      {
        return;
      }
      foreach (var shape in e.Shapes)
      {
        if (CanAddShape(shape) && ShapeIsContained(shape, false, e.MoveReason))
        {
          AddChildShape(shape);
        }
      }
    }

    /// <summary>
    /// Skips the add when drops are off or the shape is already a child. Otherwise it tells the
    /// project that the timing of the single affected shape changed.
    /// </summary>
    private void AddChildShape(IShape shape)
    {
      if (AllowDrop && !Children.Contains(shape))
      {
        Children.Add(shape);
        var shapes = new Collection<IShape> { shape };
        Project.ProjectFile.NotifyShapeTimeChanged(new ReadOnlyCollection<IShape>(shapes));
      }
    }

    private void RemoveChildShape(IShape shape)
    {
      // After removal, the shape's Index is reset to 0 and the shape is brought to the front
      // before the timing change is reported.
      Children.Remove(shape);
      shape.Index = 0;
      shape.BringToFront();
      var shapes = new Collection<IShape> { shape };
      Project.ProjectFile.NotifyShapeTimeChanged(new ReadOnlyCollection<IShape>(shapes));
    }

    /// <summary>
    /// Each moved child is either released or kept. A child is released when the removal hook
    /// allows it, it is no longer contained and its size is unchanged. Only kept children on this
    /// panel's slide are passed on to base.OnChildMoved, so released shapes and shapes on another
    /// slide never reach it.
    /// </summary>
    protected override void OnChildMoved(ShapeMoveEventArgs e)
    {
      var list = new List<IShape>();
      foreach (var shape in e.Shapes)
      {
        if (ReferenceEquals(shape.Slide, Slide))
        {
          if (ShouldRemoveShape(shape) && !ShapeIsContained(shape, false, e.MoveReason) && !ShapeIsBeingSized(shape))
          {
            RemoveChildShape(shape);
          }
          else
          {
            list.Add(shape);
          }
        }
      }
      var args = new ShapeMoveEventArgs(list, e.MoveReason);
      base.OnChildMoved(args);
    }

    /// <summary>
    /// Compares the normalized old and new layer rectangles by size only. For example, 100×50
    /// becoming 100×60 returns true even if the position is the same.
    /// </summary>
    private static bool ShapeIsBeingSized(IShape s)
    {
      var oldLocation = s.Layer.OldLocation.NormalizeRectangle();
      var newLocation = s.Layer.Location.NormalizeRectangle();
      return oldLocation.Width != newLocation.Width || oldLocation.Height != newLocation.Height;
    }

    /// <summary>
    /// Derived panels can return false to keep children even when they are moved outside.
    /// </summary>
    protected virtual bool ShouldRemoveShape(IShape shape)
    {
      return true;
    }

    public override void OnDeserialization(object? sender)
    {
      base.OnDeserialization(sender);
      AttachEvents();
    }

    public override XElement CreateXElement(IXWriter writer)
    {
      var xelement = base.CreateXElement(writer);
      // Written under the name "allowDrop". ReadXElement reads the same name.
      xelement.Add(new XAttribute("allowDrop", allowdrop));
      return xelement;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
      base.ReadXElement(xelement, context);
      // The attribute is required: the explicit bool conversion of a missing XAttribute throws.
      allowdrop = (bool)xelement.Attribute("allowDrop");
    }

    /// <summary>Special constructor for deserialization.</summary>
    protected DragDropPanel(SerializationInfo info, StreamingContext context) : base(info, context)
    {
      // nothing to do
    }

    /// <summary>Populates the serialization information.</summary>
    /// <param name="info">The serialization info.</param>
    /// <param name="context">The context.</param>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      // The binary key is "allowdrop", all lower case, and must match the key used in
      // SetObjectData.
      info.AddValue("allowdrop", allowdrop);
    }

    /// <summary>
    /// Returns true when the entry was consumed, either by the base class or as the allowdrop
    /// value. False tells the caller the entry is unknown here.
    /// </summary>
    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
      if (base.SetObjectData(entry, c, context))
      {
        return true;
      }
      if (entry.GetBoolean(c, "allowdrop", ref allowdrop))
      {
        return true;
      }
      return false;
    }

    protected override void DisposeManagedResources()
    {
      base.DisposeManagedResources();
      // Unsubscribes from both events before the references are dropped.
      DetachEvents();
      _slide = null;
    }

    /// <summary>
    /// This shape reports that it cannot be converted to a dial.
    /// </summary>
    bool Dials.IDialConversionMetaData.CanConvertToDial => false;
  }
}
