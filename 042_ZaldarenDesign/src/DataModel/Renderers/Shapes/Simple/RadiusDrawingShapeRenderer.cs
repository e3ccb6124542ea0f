/*
 * Base renderer for shapes driven by one relative radius, stored in the model as a fraction of the
 * shape's shorter side. Subclasses supply the maximum radius, the sign rule for mirrored bounds
 * and where the single drag handle sits. This class clamps new values and records them through the
 * undo manager, and falls back to a placeholder renderer's radius until the shape has its own. It
 * also turns handle drags back into radius values and reads the legacy "radius" entry. Commit
 * clears the current undo group.
 */
using System;
using System.Drawing;
using Zaldaren.DataModel;
using Zaldaren.Design.DataModel.Renderers.Shapes;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing.Imaging;
using System.Runtime.Serialization;

using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Undo;
using Zaldaren.Design.Properties;

using Zaldaren.DataModel.Design.Renderers.Shapes.Simple;
using Zaldaren.Utility;


namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple
{
    [Serializable]
    public abstract class RadiusDrawingShapeRenderer<TModel> : DrawingShapeRenderer<TModel>, IRadiusDrawingShapeRenderer
        where TModel : RadiusDrawingShapeRendererModel, new()
    {
        #region Constants

        /// <summary>
        /// Renderer state flag set when a vertex drag starts on the radius handle; SetHandlePos
        /// changes the radius only while it is set.
        /// </summary>
        const int STATE_DRAGGINGRADIUS = 1;

        #endregion
        #region Variables

        /// <summary>
        /// Undo group kept between Radius assignments and passed by reference to BeginUndoGrouping;
        /// Commit resets it to null.
        /// </summary>
        IUndoGroup radiusHistory;

        #endregion

        #region Methods
        /// <summary>
        /// Upper bound for the relative radius in the given bounds; the Radius setter clamps to it
        /// and GetRadius caps its result with it.
        /// </summary>
        public abstract float GetMaximumRelativeRadius(RectangleF bounds);
        
        /// <summary>
        /// Lets a subclass change the sign of the shorter-side length for the given bounds, which
        /// GetRelativeDimension applies last.
        /// </summary>
        protected abstract float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds);
        protected abstract PointF GetRadiusCore(RectangleF bounds);

        #endregion

        #region Contruction

        protected RadiusDrawingShapeRenderer(IShape shape, TModel model)
            : base(shape, model)
        {

        }

        protected RadiusDrawingShapeRenderer(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        #region Methods
        /// <summary>
        /// Lower clamp used only by the Radius setter; GetRadius does not apply it.
        /// </summary>
        protected virtual float MinimumRelativeRadius => 0;

        public override void Commit()
        {
            base.Commit();
            radiusHistory = null;
        }

        #endregion

        #region IRadiusDrawingShapeRenderer Members

        /// <summary>
        /// Gets or sets the value of the radius for this shape.
        /// </summary>
        /// <remarks>
        /// The value is a relative value and is attenuated against
        /// the smallest dimension of the bounds for this renderer.
        /// </remarks>
        /// <value>The radius.</value>
        public float Radius
        {
            get { return this.GetRadius(Bounds); }
            // Clamps the value to the minimum and the current maximum, and records a change only
            // if it differs from the stored radius by more than 0.00001. With no undo manager the
            // using statement gets null, which C# allows, and RegisterUndo is still called. The
            // tuple carries true for VertexSet, so after a set GetRadius uses this shape's own
            // radius instead of the placeholder's.
            set
            {

                float maxRadius = GetMaximumRelativeRadius(Bounds);
                MathEx.Constrain(ref value, MinimumRelativeRadius, maxRadius);

                if (!FloatingPointHelper.Equal(Model.Radius.Value, value, 0.00001))
                {
                    using (UndoManager?.BeginUndoGrouping(ref radiusHistory, Resources.ResizeObject))
                    {
                        this.RegisterUndo(ResizeCorner_Do, ResizeCorner_Undo, (value, true));
                    }
                }
            }
        }

        /// <summary>
        /// Starts from the model radius; while VertexSet is false and the placeholder renderer's
        /// model is a radius model, that model's radius is used instead. The result is capped at
        /// the maximum, so a stored 0.4 with a maximum of 0.25 yields 0.25.
        /// </summary>
        public float GetRadius(RectangleF bounds)
        {
            float maxRadius = GetMaximumRelativeRadius(bounds);
            var radius = Model.Radius.Value;

            if (!VertexSet)
            {
                if (this.PlaceholderRenderer is IModelElementProvider p && p.Model is RadiusDrawingShapeRendererModel renderer)
                {
                    radius = renderer.Radius.Value;
                }
            }


            return Math.Min(radius, maxRadius);
        }

        /// <summary>
        /// Takes the shorter side of the normalized bounds, then the subclass sign rule; bounds of
        /// 100 by 40 give 40 before that rule.
        /// </summary>
        protected virtual float GetRelativeDimension(RectangleF bounds)
        {
            RectangleF normal = ImagingHelper.NormalizeRectangle(bounds);
            float dimension = Math.Min(normal.Width, normal.Height);
            dimension = GetFlippedRelativeDimension(dimension, bounds);
            return dimension;
        }

        PointF RadiusCore => GetRadiusCore(Layer.DrawLocation);

        /// <summary>
        /// A relative dimension of 40 and a radius of 0.25 give 10 pixels.
        /// </summary>
        protected virtual float GetRadiusInPixels(RectangleF bounds)
        {
            return GetRelativeDimension(bounds) * GetRadius(bounds);
        }

        /// <summary>
        /// A 12 by 12 hit box centered on the rounded handle point in draw-location coordinates; a
        /// handle at (50.4, 20.6) rounds to (50, 21) and gives the box (44, 15, 12, 12).
        /// </summary>
        Rectangle RadiusRectangle
        {
            get
            {
                Point p = Point.Round(RadiusCore);
                return new Rectangle(p.X - 6, p.Y - 6, 12, 12);
            }
        }

        #endregion

        #region IDrawingShapeRenderer Members

        public override PointF[] GetHandlePoints(RectangleF r)
        {
            PointF[] ar = new PointF[] { GetRadiusCore(r) };
            return ar;
        }

        /// <summary>
        /// Reports a hit for any point in the handle box, but starts the radius drag state only
        /// while a vertex drag is in progress.
        /// </summary>
        protected override bool HandleContains(int x, int y)
        {
            if (RadiusRectangle.Contains(x, y))
            {

                if (IsDraggingVertex)
                {
                    SetState(STATE_DRAGGINGRADIUS, true);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Divides the point's horizontal distance from the left edge by the relative dimension:
        /// Left 10, dimension 40 and p.X 20 give 0.25, which the Radius setter then clamps.
        /// </summary>
        protected virtual float GetRadiusFromHandlePos(RectangleF r, PointF p)
        {
            return (p.X - r.Left) / GetRelativeDimension(r);
        }

        protected override void SetHandlePos(RectangleF r, PointF p)
        {
            if (GetState(STATE_DRAGGINGRADIUS))
            {
                // Going through the Radius property keeps the clamping, the change threshold and
                // undo recording.
                this.Radius = GetRadiusFromHandlePos(r, p);               
            }
        }

        protected override ShapeRendererRestoreState GetRestoreState()
        {
            return new RadiusDrawingShapeRendererRestoreState();
        }

        protected override void SaveRestorePoint(ShapeRendererRestoreState rstate)
        {
            base.SaveRestorePoint(rstate);

            if (rstate is RadiusDrawingShapeRendererRestoreState r)
            {
                // Saves the model's own radius, not the placeholder value GetRadius may report.
                r.Radius = Model.Radius;
            }
        }

        protected override void OnRestored(ShapeRendererRestoreState rstate)
        {
            base.OnRestored(rstate);
            if (rstate is RadiusDrawingShapeRendererRestoreState r)
            {
                if (!FloatingPointHelper.Equal(r.Radius, Model.Radius.Value, 0.00001))
                {
                    MakeDirty(true);
                }
            }
        }

        sealed class RadiusDrawingShapeRendererRestoreState : ShapeRendererRestoreState
        {
            public float Radius { get; set; }
        }

        #endregion

        #region Serialization

        static class SerializationConstants
        {
            public const string Radius = "radius";
        }



        /// <summary>
        /// The base class gets the first chance at each legacy entry; after that only the "radius"
        /// entry is taken into the model, and any other entry returns false.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context))
            {
                return true;
            }

            float r = 0;
            if (Serialization.GetSingle(entry, c, SerializationConstants.Radius, ref r))
            {
                Model.Radius = r;
                return true;
            }

            return false;
        }

        #endregion

        #region Undo Methods

        /// <summary>
        /// Applies the radius and VertexSet pair handed in by the undo system and marks the
        /// renderer dirty.
        /// </summary>
        private void ResizeCorner_Do((float radius, bool vertexset) oldValue)
        {
            Model.Radius = oldValue.radius;
            Model.VertexSet = oldValue.vertexset;

            MakeDirty(true);
        }

        /// <summary>
        /// Reports the current radius and VertexSet pair for the undo system to restore.
        /// </summary>
        private (float radius, bool vertexset) ResizeCorner_Undo()
        {
            return (Model.Radius.Value, Model.VertexSet.Value);
        }

        #endregion
    }
}
