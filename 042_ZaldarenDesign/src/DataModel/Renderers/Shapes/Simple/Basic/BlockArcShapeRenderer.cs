/*
 * Draws a thick arc band: an outer elliptical arc from AngleOne to AngleTwo plus an inner arc on
 * an ellipse shrunk by Radius times the smaller bound dimension, joined into one closed figure.
 * AddToPath builds the geometry and OnPaintAppearance fills and outlines it. The AngleTwo handle
 * sits on the inner arc, so dragging it can also set Radius through SetHandlePos. Radius changes
 * go through the undo manager, and restore points carry the radius. LegacySetObjectData reads it
 * from older serialized data.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.DataModel;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using Zaldaren.Utility;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Basic
{
    /// <summary>
    /// Class to draw an arc shape. The renderer has a 'radius' property for the thickness
    /// of the arc shape.
    /// </summary>
    [Serializable]
    public sealed class BlockArcShapeRenderer : ArcDrawingShapeRenderer<Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic.BlockArcShapeRendererModel>, IBlockArcShapeRenderer
    {
        internal BlockArcShapeRenderer(IShape shape, Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic.BlockArcShapeRendererModel model) : base(shape, model)
        {
        }

        private BlockArcShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// The radius of the arc. The radius determines the width of the arc.
        /// This value is between 0 and .5
        /// </summary>
        public float Radius
        {
            get
            {
                SingleValue radius = Model.Radius;
                // Until a vertex has been set on this shape, the radius comes from the placeholder
                // renderer's model when that model is of the same kind.
                if (!VertexSet)
                {
                    if (PlaceholderRenderer is IModelElementProvider provider && provider.Model is Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic.BlockArcShapeRendererModel m)
                        radius = m.Radius;
                }
                return radius;
            }
            set
            {
                // Values are clamped to 0..0.5, and a change of 1e-5 or less is ignored.
                MathEx.Constrain(ref value, 0, .5F);
                if (!Utility.FloatingPointHelper.Equal(Model.Radius, value, 1e-5))
                {
                    // Passing angleTwoHistory back in lets repeated changes join one undo group.
                    // With no UndoManager the group is null and the using block still runs.
                    using (IUndoGroup undo = angleTwoHistory = UndoManager?.BeginOrAppendToUndoGrouping(angleTwoHistory, Resources.ResizeObject))
                    {
                        // Radius and VertexSet change together. The new pair is (value, true), so
                        // an edited radius stops following the placeholder; the old pair is read
                        // from the model before the change.
                        this.RegisterUndo(oldValue =>
                        {
                            this.Model.Radius = oldValue.Item1;
                            this.Model.VertexSet = oldValue.Item2;
                            MakeDirty(true);
                        }, () => (this.Model.Radius.Value, this.Model.VertexSet.Value), (value, true));
                    }
                }
            }
        }

        private static float GetRelativeDimension(RectangleF bounds)
        {
            RectangleF normalized = ImagingHelper.NormalizeRectangle(bounds);
            // Thickness is measured against the smaller side, so a Radius of 0.5 reaches the
            // center on that axis.
            return Math.Min(normalized.Width, normalized.Height);
        }

        protected override PointF GetAnglePointCore(RectangleF bounds, AngleType angleType)
        {
            if (angleType == AngleType.AngleTwo)
            {
                // Places the AngleTwo handle on the inner arc. Example: 200 by 100 bounds with
                // Radius 0.25 give a deflation of 25 and an inner ellipse of 150 by 50. For a
                // negative dimension the sign flips, because inflating a negative width by a
                // positive amount shrinks its magnitude.
                float deflation = Radius * GetRelativeDimension(bounds);
                float xdeflation = bounds.Width < 0 ? deflation : -deflation;
                float ydeflation = bounds.Height < 0 ? deflation : -deflation;
                bounds.Inflate(xdeflation, ydeflation);
            }
            return base.GetAnglePointCore(bounds, angleType);
        }

        private float GetRadiusFromHandlePos(RectangleF r, PointF p)
        {
            PointF c = ImagingHelper.CenterPt(r);
            // Example: 200 by 100 bounds and a handle 25 from the center give 0.5 - 25 / 100 =
            // 0.25. A handle farther out than half the smaller side gives a negative value, which
            // the setter clamps to 0.
            float dist = Math.Abs(ImagingHelper.Distance(p, c));
            return .5F - dist / GetRelativeDimension(r);
        }

        protected override void SetHandlePos(RectangleF r, PointF p)
        {
            // The base handles the angle handles first; the radius is updated only when
            // GetState(2) is true.
            base.SetHandlePos(r, p);

            if (GetState(2))
            {
                Radius = GetRadiusFromHandlePos(r, p);
            }
        }

        /// <summary>
        /// <inheritdoc cref="GraphicsPath.AddArc(RectangleF,float,float)"/>
        /// </summary>
        public override void AddToPath(GraphicsPath path, RectangleF bounds)
        {
            RectangleF normalized = ImagingHelper.NormalizeRectangle(bounds);

            float normalizedAngle1 = ImagingHelper.NormalizeAngle(AngleOne);
            float normalizedAngle2 = ImagingHelper.NormalizeAngle(AngleTwo);

            if (normalizedAngle2 < normalizedAngle1)
                normalizedAngle2 += 360;

            float angle = normalizedAngle2 - normalizedAngle1;

            if (!Utility.FloatingPointHelper.Equal(angle, 0, 1e-5) &&
                !Utility.FloatingPointHelper.Equal(normalized.Width, 0, 1e-5) &&
                !Utility.FloatingPointHelper.Equal(normalized.Height, 0, 1e-5))
            {
                // Both angles are mirrored, not just the start, because the inner arc begins at
                // the second angle.
                if (bounds.Height < 0)
                {
                    normalizedAngle1 = ImagingHelper.RotateFlipAngle(normalizedAngle1, RotateFlipType.Rotate180FlipX);
                    normalizedAngle2 = ImagingHelper.RotateFlipAngle(normalizedAngle2, RotateFlipType.Rotate180FlipX);
                    angle *= -1;
                }
                if (bounds.Width < 0)
                {
                    normalizedAngle1 = ImagingHelper.RotateFlipAngle(normalizedAngle1, RotateFlipType.RotateNoneFlipX);
                    normalizedAngle2 = ImagingHelper.RotateFlipAngle(normalizedAngle2, RotateFlipType.RotateNoneFlipX);
                    angle *= -1;
                }

                path.AddArc(normalized, normalizedAngle1, angle);

                float radius = Radius;

                float deflate = -GetRelativeDimension(normalized) * radius;

                normalized.Inflate(deflate, deflate);

                // At Radius 0.5 the inner ellipse collapses on the smaller axis and is skipped, so
                // the outer arc is closed by a straight chord.
                if (normalized.Width > 0 && normalized.Height > 0)
                {
                    // The inner arc runs from the end angle back by the same sweep, so the figure
                    // goes out along the outer arc and returns along the inner one. Example:
                    // angles 0 and 90 give an outer arc from 0 to 90 and an inner arc from 90 to
                    // 0, which CloseAllFigures then joins.
                    path.AddArc(normalized, normalizedAngle2, -angle);
                }
                path.CloseAllFigures();
            }
        }

        /// <summary>
        /// <inheritdoc cref="IShapeRenderer.OnPaintAppearance"/>
        /// </summary>
        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            GraphicsPath path = new GraphicsPath();
            AddToPath(path, e.Bounds);

            // A degenerate arc leaves the path empty, which skips fill and transform but still
            // reaches SetPath.
            if (path.PointCount > 0)
            {
                FillAndOutlinePath(e, path);

                TransformPath(path, e.Bounds);
            }
            SetPath(path);
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        protected override ShapeRendererRestoreState GetRestoreState()
        {
            // Returns the subclass so that SaveRestorePoint has somewhere to store the radius.
            return new BlockArcShapeRendererRestoreState();
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        protected override void SaveRestorePoint(ShapeRendererRestoreState rstate)
        {
            base.SaveRestorePoint(rstate);
            if (rstate is BlockArcShapeRendererRestoreState restoreState)
            {
                restoreState.Radius = Model.Radius;
            }
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        protected override void OnRestored(ShapeRendererRestoreState rstate)
        {
            base.OnRestored(rstate);
            if (rstate is BlockArcShapeRendererRestoreState restoreState)
            {
                // Calls MakeDirty only when the model's radius differs from the saved one.
                if (!Utility.FloatingPointHelper.Equal(restoreState.Radius, Model.Radius, 1e-5))
                {
                    MakeDirty(true);
                }
            }
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            // Base entries are tried first. Only the radius entry is read here, and it goes into
            // the model without the setter's clamping or undo.
            if (base.LegacySetObjectData(entry, c, context))
            {
                return true;
            }
            float value = 0;
            if (Serialization.GetSingle(entry, c, SerializationConstants.Radius, ref value))
            {
                Model.Radius = value;
                return true;
            }
            return false;
        }


        /// <summary>
        /// Restore state that adds the radius to the arc's saved values.
        /// </summary>
        private sealed class BlockArcShapeRendererRestoreState : ArcDrawingShapeRendererRestoreState
        {
            public float Radius { get; set; }
        }

        /// <summary>
        /// Entry names used when reading legacy serialized data.
        /// </summary>
        private static class SerializationConstants
        {
            public const string Radius = "radius";
        }
    }
}
