/*
 * Design-surface layer for a sequence drag-and-drop item. It paints the item as a word-bank item
 * inset 3 units from the left, adds a default border while selected but not editing inline, and
 * offers only top and bottom size handles. CanMove is true only during this layer's own
 * GetDragEdge call, so the base can still find a move edge while other callers see the item as
 * fixed. Move drags show the default cursor and every other edge shows an I-beam.
 */
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;

namespace ElbeLia.Shapes.Interactions;

  public sealed class SequenceDragDropItemLayer : WordBankItemLayer
  {
    /// <summary>
    /// True only while GetDragEdge is inside the base call. CanMove reads it.
    /// </summary>
    bool gettingdragedge;

    protected override void OnPaintSwf(PaintLayerEventArgs e)
    {
      RectangleF bounds = e.Bounds;
      bounds = ImagingHelper.NormalizeRectangle(bounds);
      // Cuts 3 units off the left: a bound at X 10 and 100 wide becomes X 13 and 97 wide.
      bounds = new RectangleF(bounds.X + 3, bounds.Y, bounds.Width - 3, bounds.Height);

      Zaldaren.Design.Shapes.Controls.ControlPaint.DrawWordBankItem(e.Graphics, bounds, Shape is IWordBankDropSpotShape);
    }

    public SequenceDragDropItemLayer(Layers layers, IShape shape) : base(layers, shape)
    {
    }

    public override Handles SizeHandles
    {
      // The getter ignores anything set through the setter and always reports only the top and
      // bottom handles.
      get { return Handles.SideT | Handles.SideB; }
      set { base.SizeHandles = value; }
    }

    protected override PaintState GetPaintState(IImageContext imageContext, PaintState pstate)
    {
      PaintState paintstate = base.GetPaintState(imageContext, pstate);

      if (Selected && !paintstate.HasFlag(PaintState.InlineEditing))
      {
        paintstate |= PaintState.DefaultBorder;
      }

      return paintstate;
    }

    protected override Cursor GetDragCursor(DragEdge dragEdge, MouseEventArgs e)
    {
      var cursor = base.GetDragCursor(dragEdge, e);

      if (dragEdge == DragEdge.Move)
      {
        cursor = Cursors.Default;
      }
      else
      {
        cursor = Cursors.IBeam;
      }

      return cursor;
    }

    protected override DragEdge GetDragEdge(int x, int y)
    {
      var dragedge = DragEdge.None;

      // hack - otherwise return None and it just does like shapes which displays four arrows instead of one
      gettingdragedge = true;

      try
      {
        dragedge = base.GetDragEdge(x, y);
      }
      finally
      {
        gettingdragedge = false;
      }

      return dragedge;
    }

    /// <summary>
    /// Outside GetDragEdge this is false, so the item does not count as movable elsewhere.
    /// </summary>
    public override bool CanMove => gettingdragedge;

    public override bool CanSize => false;

    protected override bool CanInlineEdit => true;

    public override bool CanSelect => true;
  }
