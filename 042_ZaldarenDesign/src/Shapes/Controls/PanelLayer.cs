/*
 * Layer for the panel shape that uses the default cursor and never offers rotation or inline
 * handles. While dragging, it outlines the new position in black only once the location differs
 * from the old one.
 */
using System.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Shapes.Controls
{
    public class PanelLayer : ScrollableControlLayer
    {
        public PanelLayer(Layers layers, IShape shape) : base(layers, shape)
        {
        }

        #region Overrides of ShapeLayer

        protected override void Initialize()
        {
            base.Initialize();
            Cursor = System.Windows.Forms.Cursors.Default;
        }

        public override Handles SizeHandles
        {
            // Rotation and Inline are masked out on every read, so callers never see them,
            // whatever value was assigned.
            get => base.SizeHandles & ~Handles.Rotation & ~Handles.Inline;
            set => base.SizeHandles = value;
        }

        protected override void OnPaintShape(PaintLayerEventArgs e)
        {
            e.Graphics.FillRectangle(Brushes.Transparent, e.Bounds);
            base.OnPaintShape(e);
        }

        protected internal override void PaintDrag(PaintLayeredEventArgs e)
        {
            if (OldLocation != Location)
                e.Graphics.DrawRectangle(Pens.Black, Rectangle.Round(Location));
        }

        #endregion
    }
}
