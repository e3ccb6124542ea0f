/*
 * Draws an open elliptical arc from AngleOne to AngleTwo inside the shape bounds, both for
 * on-screen painting and for vector export. OnPaintAppearance builds a GraphicsPath. When the
 * appearance has a fill, it fills a wedge but strokes only the arc, then hands the path to
 * TransformPath and SetPath. GetVectorData rejects zero-size bounds and calls AddToVectorData,
 * which repeats the same angle arithmetic and writes the wedge and the arc into the vector data.
 * Both routes treat a negative bounds width or height as a mirror: they flip the start angle and
 * reverse the sweep.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Utility;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Basic
{
    /// <summary>
    /// Class to draw an Arc outline.
    /// </summary>
    [Serializable]
    public sealed class ArcShapeRenderer : ArcDrawingShapeRenderer<Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic.ArcShapeRendererModel>, IArcShapeRenderer
    {
        #region Constructors

        /// <summary>
        /// Declares no state of its own; the shape and model go straight to the base constructor.
        /// </summary>
        public ArcShapeRenderer(IShape shape, Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic.ArcShapeRendererModel model) : base(shape, model)
        {
        }

        private ArcShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion

        /// <summary>
        /// <inheritdoc cref="IShapeRenderer.OnPaintAppearance" />
        /// </summary>
        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            // The path is handed to SetPath at the end rather than disposed, even when nothing was
            // added to it.
            GraphicsPath path = new GraphicsPath();
            RectangleF normalized = e.Bounds;
            normalized = ImagingHelper.NormalizeRectangle(normalized);

            float normalizedAngle1 = ImagingHelper.NormalizeAngle(AngleOne);
            float normalizedAngle2 = ImagingHelper.NormalizeAngle(AngleTwo);

            // Makes the sweep run forward from AngleOne. Example: angles 300 and 30 give 30 < 300,
            // so the end becomes 390 and the sweep is 90, crossing 0 instead of running backwards.
            if (normalizedAngle2 < normalizedAngle1)
                normalizedAngle2 += 360;

            float angle = normalizedAngle2 - normalizedAngle1;

            // A zero sweep, height or width adds nothing to the path, but the empty path still
            // reaches SetPath.
            if (!Utility.FloatingPointHelper.Equal(angle, 0, 1e-5))
            {
                if (!Utility.FloatingPointHelper.Equal(e.Bounds.Height, 0, 1e-5))
                {
                    if (!Utility.FloatingPointHelper.Equal(e.Bounds.Width, 0, 1e-5))
                    {
                        // A negative height mirrors the shape vertically, so the start angle is
                        // mirrored and the sweep reversed to cover the same part of the flipped
                        // ellipse. With both dimensions negative, the sweep is negated twice and
                        // ends positive again.
                        if (e.Bounds.Height < 0)
                        {
                            normalizedAngle1 =
                                ImagingHelper.RotateFlipAngle(normalizedAngle1, RotateFlipType.Rotate180FlipX);
                            angle *= -1;
                        }
                        if (e.Bounds.Width < 0)
                        {
                            normalizedAngle1 =
                                ImagingHelper.RotateFlipAngle(normalizedAngle1, RotateFlipType.RotateNoneFlipX);
                            angle *= -1;
                        }
                        path.AddArc(normalized, normalizedAngle1, angle);

                        if (Shape.GetAppearanceFromPaintState(e.PaintState).FillType == FillType.None)
                            OutlinePath(e, path);
                        else
                        {
                            // The clone is taken before the center segment is added, so the fill
                            // gets a wedge while the stroke shows only the bare arc and never the
                            // radii.
                            using (GraphicsPath cpath = (GraphicsPath)path.Clone())
                            {
                                PointF center = ImagingHelper.CenterPt(normalized);
                                PointF[] points = path.PathPoints;
                                // AddLine joins the arc's end to the center and the center to the
                                // arc's start; filling closes the figure into a pie-shaped region.
                                path.AddLine(center, points[0]);

                                FillPath(e, path);
                                OutlinePath(e, cpath);
                            }
                        }
                        // In the fill case, the path passed on includes the center segment.
                        TransformPath(path, e.Bounds);
                    }
                }
            }
            SetPath(path);
        }

        protected override void GetVectorData(VectorDataArgs e)
        {
            RectangleF normalized = ImagingHelper.NormalizeRectangle(e.Bounds);
            if (!Utility.FloatingPointHelper.Equal(normalized.Width, 0, 1e-5) &&
                !Utility.FloatingPointHelper.Equal(normalized.Height, 0, 1e-5))
            {
                AddToVectorData(e);
            }
        }

        private void AddToVectorData(VectorDataArgs e)
        {
            bwVectorData vectorData = e.VectorData;

            RectangleF normalized = e.Bounds;
            normalized = ImagingHelper.NormalizeRectangle(normalized);

            float normalizedAngle1 = ImagingHelper.NormalizeAngle(AngleOne);
            float normalizedAngle2 = ImagingHelper.NormalizeAngle(AngleTwo);

            if (normalizedAngle2 < normalizedAngle1)
                normalizedAngle2 += 360;

            float angle = normalizedAngle2 - normalizedAngle1;

            if (!Utility.FloatingPointHelper.Equal(angle, 0, 1e-5))
            {
                if (!Utility.FloatingPointHelper.Equal(e.Bounds.Height, 0, 1e-5))
                {
                    if (!Utility.FloatingPointHelper.Equal(e.Bounds.Width, 0, 1e-5))
                    {
                        if (e.Bounds.Height < 0)
                        {
                            normalizedAngle1 = ImagingHelper.RotateFlipAngle(normalizedAngle1, RotateFlipType.Rotate180FlipX);
                            angle *= -1;
                        }
                        if (e.Bounds.Width < 0)
                        {
                            normalizedAngle1 = ImagingHelper.RotateFlipAngle(normalizedAngle1, RotateFlipType.RotateNoneFlipX);
                            angle *= -1;
                        }

                        // Unlike the paint route, here the center segment goes on the clone and
                        // the bare arc stays in path.
                        using (GraphicsPath path = new GraphicsPath())
                        {
                            path.AddArc(normalized, normalizedAngle1, angle);

                            if (e.Appearance.FillType != FillType.None)
                            {
                                using (GraphicsPath cpath = (GraphicsPath)path.Clone())
                                {
                                    PointF center = ImagingHelper.CenterPt(normalized);
                                    PointF[] points = path.PathPoints;
                                    cpath.AddLine(center, points[0]);

                                    // The wedge is written with the line style cleared, so it
                                    // carries only fill; the line style is restored before that
                                    // path is ended.
                                    vectorData.ClearLineStyle();
                                    vectorData.DrawPath(cpath.GetBounds(), cpath.PathData.Points, cpath.PathData.Types);
                                    vectorData.SetLineStyle();
                                    vectorData.EndPath();
                                }
                            }

                            // The fill is ended before the bare arc is written, so this last path
                            // is the outline. Without a fill it is the only output.
                            vectorData.EndFill();
                            vectorData.DrawPath(path.GetBounds(), path.PathData.Points, path.PathData.Types);
                        }
                    }
                }
            }
        }
    }
}
