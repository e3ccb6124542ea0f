/*
 * Paints the drag-drop panel via PanelLayer and then adds a white-and-black focus rectangle around
 * its bounds. The rectangle is skipped while painting in the selected, layout or snap state, and
 * skipped when HasFocusRectangle is false.
 */
using System.Drawing;
using Zaldaren.Drawing.Imaging;
namespace Zaldaren.Design.Shapes.Controls
{
  public class DragDropPanelLayer(Layers layers, IShape shape) : PanelLayer(layers, shape)
  {
    protected override void OnPaintCustom(PaintLayerEventArgs e)
    {
      base.OnPaintCustom(e);
      if (!e.Contains(PaintState.Selected) && !e.Contains(PaintState.Layout) && !e.Contains(PaintState.Snap) &&
          !e.Contains(PaintState.Selected) && HasFocusRectangle)
      {
        var bounds = Location;
        // The bounds grow by one unit in width and height before being rounded to whole pixels for
        // the focus rectangle.
        bounds.Height += 1;
        bounds.Width += 1;
        System.Windows.Forms.ControlPaint.DrawFocusRectangle(e.Graphics, Rectangle.Round(bounds), Color.White, Color.Black);
      }
    }

    /// <summary>
    /// Derived layers can override this to turn the focus rectangle off.
    /// </summary>
    protected virtual bool HasFocusRectangle => true;
  }
}
