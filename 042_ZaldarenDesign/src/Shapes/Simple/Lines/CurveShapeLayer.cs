/*
 * Renders a freeform shape as a smooth curve through its stored points instead of straight
 * segments, reusing the base freeform layer's point scaling. The vector output path and the
 * on-screen paint path both skip shapes with fewer than two points. Both then scale the normalized
 * points into the target bounds and choose between a closed and an open curve.
 */
using System;
using System.Drawing.Drawing2D;

namespace Zaldaren.Design.Shapes.Simple.Lines
{
    public sealed class CurveShapeLayer : FreeformShapeLayer
    {
        /// <summary>
        /// Emits a closed curve when the appearance has a fill or the first and last scaled points
        /// coincide, and an open curve otherwise. Tension 1 is used in both cases.
        /// </summary>
        protected override void AddVectorData(Bridgewater.Player.Objects.bwSlideBase slide, VectorDataArgs e)
        {
			if (Points == null || Points.Length < 2)
			{
				return;
			}

			var vectorData = e.VectorData;
			var points = GetPoints(e.Bounds);
			if (e.Appearance.FillType != Enums.FillType.None || points[0].Equals(points[points.Length - 1])) {
				vectorData.DrawClosedCurve(points, 1f);
			}
			else {
				vectorData.DrawCurve(points, 1f);
			}
		}
		protected override void OnPaintAppearance(Zaldaren.Drawing.Imaging.PaintLayerEventArgs e)
		{
			if (Points == null || Points.Length < 2)
			{
				return;
			}

			var paintPath = new GraphicsPath();
			var points = GetPoints(e.Bounds);
			var hasClosedFill = false;

			// Painting takes the closed branch only with a fill, at least three points and
			// distinct endpoints, so a two-point shape always paints open.
			if (Shape.Appearance.FillType != Enums.FillType.None && points.Length >= 3 && !points[0].Equals(points[points.Length - 1]))
			{
				paintPath.AddClosedCurve(points);
				hasClosedFill = true;
			}
			else
			{
				paintPath.AddCurve(points, 1f);
			}

			// Inner shadows get the Normalize flag only when a closed curve was built.
			Shape.Appearance.Paint(e, e.Graphics, e.Bounds, paintPath, Shape.Rotation, (Shape.Appearance.Shadow.Inner && hasClosedFill ? AppearanceDrawState.All | AppearanceDrawState.Normalize : AppearanceDrawState.All));
			TransformPath(paintPath, e.Bounds);
			SetPath(paintPath);
		}
		public CurveShapeLayer(Zaldaren.Drawing.Imaging.Layers layers, IShape shape) : base(layers, shape) { }
    }
}
