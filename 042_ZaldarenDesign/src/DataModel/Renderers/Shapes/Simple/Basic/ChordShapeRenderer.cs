/*
 * Draws a chord: an elliptical arc between two angles, closed by a straight line back to its
 * start. AddToPath builds the figure and adjusts the angles for flipped bounds. OnPaintAppearance
 * fills, outlines, transforms and stores it, and stores an empty path when the input is
 * degenerate.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;

using Zaldaren.Drawing.Imaging;
using Zaldaren.Utility;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic;
using Zaldaren.Design.Shapes;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Basic
{
    /// <summary>
    /// Represents an <see cref="ArcDrawingShapeRenderer{T}"/> that wraps a
    /// <see cref="ChordShapeRendererModel"/>.
    /// </summary>
    [Serializable]
    public sealed class ChordShapeRenderer : ArcDrawingShapeRenderer<ChordShapeRendererModel>
    {
        #region Constructors

        internal ChordShapeRenderer(IShape shape, ChordShapeRendererModel model)
            : base(shape, model)
        {
        }

        #endregion

        #region Serializable Constructor

        /// <summary>
        /// Deserializes a <see cref="ChordShapeRenderer"/> from the specified <see cref="SerializationInfo"/>
        /// and <see cref="StreamingContext"/> instances.
        /// </summary>
        /// <param name="info">Container for the data required for serialization.</param>
        /// <param name="context">Contains the source and destination of the serialized stream.</param>
        private ChordShapeRenderer(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        #region Overrides

        #region ArcDrawingShapeRenderer

        public override void AddToPath(GraphicsPath path, RectangleF bounds)
        {
            RectangleF r = ImagingHelper.NormalizeRectangle(bounds);
            // After the angles are normalized, the second angle is moved below the first when it
            // is larger, so the sweep runs from the first angle down to the second. Angles 30 and
            // 90 give 90 - 360 = -270 and a sweep of -300.
            float angleOne = ImagingHelper.NormalizeAngle(this.AngleOne);
            float angleTwo = ImagingHelper.NormalizeAngle(this.AngleTwo);
            if (angleTwo > angleOne)
                angleTwo -= 360;
            float sweepAngle = angleTwo - angleOne;

            // A zero sweep or zero-size bounds add nothing, which leaves the path empty.
            if (!FloatingPointHelper.Equal(sweepAngle, 0.0f) && !FloatingPointHelper.Equal(bounds.Height, 0.0f) && !FloatingPointHelper.Equal(bounds.Width, 0.0f))
            {
                // Each flipped axis mirrors the start angle and reverses the sweep direction, so
                // the chord follows the flip of the bounds.
                if (bounds.Height < 0)
                {
                    angleOne = ImagingHelper.RotateFlipAngle(angleOne, RotateFlipType.Rotate180FlipX);
                    sweepAngle *= -1;
                }

                if (bounds.Width < 0)
                {
                    angleOne = ImagingHelper.RotateFlipAngle(angleOne, RotateFlipType.RotateNoneFlipX);
                    sweepAngle *= -1;
                }

                path.AddArc(r, angleOne, sweepAngle);
                // The line from the arc's last point back to its first point forms the chord.
                path.AddLine(path.PathPoints[path.PointCount - 1], path.PathPoints[0]);
                path.CloseAllFigures();
            }

        }

        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            GraphicsPath path = new GraphicsPath();

            AddToPath(path, e.Bounds);

            // The path is filled, outlined and transformed only when AddToPath produced points;
            // SetPath still receives the empty path.
            if (path.PointCount > 0)
            {
                FillAndOutlinePath(e, path);
                TransformPath(path, e.Bounds);
            }

            SetPath(path);
        }

        #endregion

        #endregion
    }
}
