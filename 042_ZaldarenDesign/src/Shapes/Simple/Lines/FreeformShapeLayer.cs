/*
 * Draws a shape from an array of points stored as fractions of its bounds, as either a polygon or
 * a polyline. GetPoints maps those fractions into a concrete rectangle. AddVectorData, for vector
 * output, and OnPaintAppearance, for screen painting, both call it and then decide whether to
 * close the path. After painting, the path is transformed to the bounds and kept through SetPath.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Drawing;

namespace Zaldaren.Design.Shapes.Simple.Lines
{
    public class FreeformShapeLayer : LineBaseShapeLayer
    {
		/// <summary>
		/// Null when the shape does not implement IFreeformShape, which makes Points null and turns
		/// drawing into a no-op.
		/// </summary>
		IFreeformShape FreeformShape {
			get { return Shape as IFreeformShape; }
		}
		/// <summary>
		/// Enables frame hit testing, which LineBaseShapeLayer turns off.
		/// </summary>
		protected override bool HitTestFrame {
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Adds Fill to the state built by the base, which already has Normalize removed.
		/// </summary>
		protected internal override AppearanceDrawState GetAppearanceDrawState()
		{
			return (base.GetAppearanceDrawState() | AppearanceDrawState.Fill);
		}
		protected override Handles DefaultSizeHandles {
			get
			{
				return ((Handles)(Handles.Center | Handles.CornerTL | Handles.CornerBL | Handles.CornerTR | Handles.CornerBR));
			}
		} 
        protected PointF[] Points
        {
            get
            {
                return FreeformShape?.Points;
            }
        }
        /// <summary>
        /// Each point is scaled by the bounds' size and offset by its corner. With bounds (10, 20,
        /// 100, 50), the point (0.5, 1) maps to (60, 70). The stored array is cloned so the shape's
        /// own points stay unchanged, and a missing array yields an empty one.
        /// </summary>
        protected internal PointF[] GetPoints(RectangleF bounds)
        {
            var points = Points;
            if (points == null)
            {
                return Array.Empty<PointF>();
            }

            var newPoints = (PointF[])points.Clone();
            for (int i = 0; i < newPoints.Length; i++)
            {
                newPoints[i] = new PointF(
                    bounds.Left + bounds.Width * newPoints[i].X,
                    bounds.Top + bounds.Height * newPoints[i].Y);
            }
            return newPoints;
        }
        protected override void AddVectorData(bwSlideBase slide, VectorDataArgs e)
        {
			var points = Points;
			if (points == null || points.Length < 2)
			{
				return;
			}

			var vectorData = e.VectorData;
			PointF[] newPoints = GetPoints(e.Bounds);

            using (var vectorPath = new GraphicsPath())
            {
                // A polygon needs more than two points plus a fill, a missing appearance, or
                // matching endpoints. Two points always become one open segment.
                if (newPoints.Length > 2 && ((e.Appearance == null ||
                    e.Appearance.FillType != Enums.FillType.None) ||
                    newPoints[0].Equals(newPoints[newPoints.Length - 1])))
                {
                    vectorPath.AddPolygon(newPoints);
                }
                else
                {
                    vectorPath.AddLines(newPoints);
                }
				// The path is passed to the vector writer as its bounds, point list and segment
				// types.
				vectorData.DrawPath(vectorPath.GetBounds(), vectorPath.PathData.Points, vectorPath.PathData.Types);
			}
		}
        protected override void OnPaintAppearance(PaintLayerEventArgs e)
        {
			var points = Points;
			if (points == null || points.Length < 2)
			{
				return;
			}

			var paintPath = new GraphicsPath();
			var newPoints = GetPoints(e.Bounds);
			var hasClosedFill = false;

			// hasClosedFill records the polygon branch, so the Normalize flag for inner shadows
			// below applies only to closed outlines.
			if (newPoints.Length > 2 && (Shape.Appearance.FillType != Enums.FillType.None ||
										 newPoints[0].Equals(newPoints[newPoints.Length - 1])))
			{
				paintPath.AddPolygon(newPoints);
				hasClosedFill = true;
			}
			else 
			{
				paintPath.AddLines(newPoints);
			}

			Shape.Appearance.Paint(e, e.Graphics, e.Bounds, paintPath, Shape.Rotation, (Shape.Appearance.Shadow.Inner && hasClosedFill ? AppearanceDrawState.All | AppearanceDrawState.Normalize : AppearanceDrawState.All));
			// The path is painted in local coordinates first, then transformed to the bounds
			// before SetPath stores it.
			TransformPath(paintPath, e.Bounds);
			SetPath(paintPath);
		}
		public FreeformShapeLayer(Layers layers, IShape shape) : base(layers, shape) { }
    }
}
