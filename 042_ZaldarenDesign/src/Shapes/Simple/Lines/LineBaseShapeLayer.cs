/*
 * Shared layer behaviour for line-like shapes. Size handles are limited to rotation, center and
 * two opposite corners, and frame hit testing, drag normalization and autofit are turned off.
 * Normalize is kept out of the appearance draw state, and bounds snap to whole pixels by flooring
 * each edge.
 */
using System;
using System.Drawing;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Lines
{
    public class LineBaseShapeLayer : DrawingShapeLayer
    {
        protected override Handles DefaultSizeHandles {
            get
            {
                return Handles.Rotation | Handles.Center | Handles.CornerTL | Handles.CornerBR;
            }
        }
        protected override bool HitTestFrame {
            get
            {
                return false;
            }
        }
        protected override bool NormalizeDrag {
            get
            {
                return false;
            }
        }
        public LineBaseShapeLayer(Layers layers, IShape shape) : base(layers, shape) { }
		protected override bool SupportsAutofit {
			get
			{
				return false;
			}
		}
		/// <summary>
		/// A shape reporting itself as a straight line lets child selections only be moved, never
		/// resized. Other shapes fall back to the base rule.
		/// </summary>
		protected override bool CanMoveChildSelection(DragEdge dragEdge, Layer layer)
        {
            if (Shape is ILineShape lineShape && lineShape.IsLine)
            {
                return dragEdge == DragEdge.Move;
            }

            return base.CanMoveChildSelection(dragEdge, layer);
        }

		protected internal override AppearanceDrawState GetAppearanceDrawState()
		{
			// Clears Normalize whatever the base returned; subclasses that add flags build on this
			// cleared state.
			return base.GetAppearanceDrawState() & ~AppearanceDrawState.Normalize;
		}
		/// <summary>
		/// Left empty, so no base implementation runs when the new state changes.
		/// </summary>
		protected override void OnNewChanged()
        {
        }

        /// <summary>
        /// Each edge is floored independently, so bounds from (1.7, 2.2) to (10.9, 5.9) become (1,
        /// 2) to (10, 5).
        /// </summary>
        protected override RectangleF AlignToScreenPixels(RectangleF bounds) {
			return Rectangle.FromLTRB(
					(int)Math.Floor(bounds.Left),
					(int)Math.Floor(bounds.Top),
					(int)Math.Floor(bounds.Right),
					(int)Math.Floor(bounds.Bottom));
		}

	}
}
