/*
 * Base renderer for shapes with one draggable radius handle. The radius is stored as a fraction of
 * a dimension that the subclass picks: by default the smaller side of the normalized bounds, with
 * its sign set by GetFlippedRelativeDimension. GetRadiusInPixels turns that fraction into a
 * length, and GetRadiusCore places the single handle from it. A drag goes from HandleContains,
 * which hit-tests a 12 by 12 box and sets the drag state, to SetHandlePos, which maps the pointer
 * back through GetRadiusFromHandlePos into the Radius setter. That setter constrains the value,
 * groups changes for undo until Commit, sets VertexSet and marks the renderer dirty; until
 * VertexSet is set, reads use a placeholder renderer's radius.
 */
using Zaldaren.Drawing.Imaging;
using Zaldaren.Undo;
using Zaldaren.Runtime.Serialization;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Design.Shapes.Simple
{
    /// <summary>
    /// Base for drawing shapes with a radius
    /// </summary>
    [Serializable]
    public abstract class RadiusDrawingShapeRenderer : DrawingShapeRenderer, IRadiusDrawingShapeRenderer
    {
        /// <summary>
        /// Drag vertices
        /// </summary>
        const int STATE_DRAGGINGRADIUS = 1; // just one handle to drag.

        /// <summary>
        /// Gets the maximum value that the radius can be set at.
        /// </summary>
        public abstract float GetMaximumRelativeRadius(RectangleF bounds);

        /// <summary>
        /// Need to double dispatch as the math is different for x and y.
        /// </summary>
        protected abstract float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds);

        /// <summary>
        /// Returns where the radius handle sits for the given bounds; GetHandlePoints and the
        /// hit-test box both start from this point.
        /// </summary>
        protected abstract PointF GetRadiusCore(RectangleF bounds);

        /// <summary>
        /// Read once, by the shape constructor. An override runs before the subclass constructor
        /// body, so it can rely only on field initializers, which C# runs before the base
        /// constructor.
        /// </summary>
        protected virtual float DefaultRadius => 0.25f;

        protected RadiusDrawingShapeRenderer(IShape shape)
            : base(shape)
        {
            radius = DefaultRadius;
        }

        protected RadiusDrawingShapeRenderer(RadiusDrawingShapeRenderer other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            // Copies the stored field rather than GetRadius, so the copy keeps a value above the
            // current maximum and ignores any placeholder.
            radius = other.radius;
        }

        /// <summary>
        /// No radius is set here; the "radius" attribute is read in ReadXElement.
        /// </summary>
        protected RadiusDrawingShapeRenderer(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        /// <summary>
        /// Radius as proportion of width.
        /// </summary>
        protected virtual float MinimumRelativeRadius => 0;

        public override void Commit()
        {
            base.Commit();
            // With the group cleared, the next Radius change starts a fresh undo group instead of
            // adding to the one from before the commit.
            radiushistory = null;
        }

        /// <summary>
        /// Undo group for radius changes since the last Commit; the Radius setter hands it back to
        /// BeginOrAppendToUndoGrouping and keeps whatever that call returns.
        /// </summary>
        private IUndoGroup radiushistory;

        /// <summary>
        /// Stored relative radius. It can exceed the maximum for later bounds, because GetRadius
        /// caps it only on read.
        /// </summary>
        protected float radius;

        /// <summary>
        /// Radius as proportion of width.
        /// </summary>
        public float Radius
        {
            get => GetRadius(Bounds);
            set
            {
                var max = GetMaximumRelativeRadius(Bounds);

                // Constrains the requested value between MinimumRelativeRadius and the maximum for
                // the current Bounds before comparing it, so a drag past the range cannot store a
                // value outside it.
                MathEx.Constrain(ref value, MinimumRelativeRadius, max);

                // Because the comparison is with the stored field, setting the same value again
                // records no undo step and does not mark the renderer dirty.
                if (radius != value)
                {
                    radiushistory = BeginOrAppendToUndoGrouping(radiushistory, Design.Properties.Resources.ResizeObject, null);
                    radius = value;

                    // Once this is set, GetRadius stops falling back to the placeholder's radius.
                    VertexSet = true;
                    MakeDirty(true);
                }
            }
        }

        /// <summary>
        /// Uses the placeholder renderer's stored radius while VertexSet is false and the
        /// placeholder is also a radius renderer; otherwise it uses this renderer's own. It then
        /// caps the value by the maximum for the given bounds. Example: a stored 0.9 with a maximum
        /// of 0.5 returns 0.5, while the field stays 0.9. This path applies no lower cap.
        /// </summary>
        public float GetRadius(RectangleF bounds)
        {
            var max = GetMaximumRelativeRadius(bounds);

            float value = radius;

            if (!VertexSet)
            {
                if (PlaceholderRenderer is RadiusDrawingShapeRenderer placeholder)
                {
                    value = placeholder.radius;
                }
            }

            return Math.Min(value, max);

        }

        /// <summary>
        /// Gets the dimension that the relative radius is relative to based on the shape.
        /// </summary>
        protected virtual float GetRelativeDimension(RectangleF bounds)
        {
            // Example: bounds 200 wide and 100 high give 100, before GetFlippedRelativeDimension
            // may change its sign.
            RectangleF r = bounds.NormalizeRectangle();

            var relativeDimension = Math.Min(r.Width, r.Height);
            return GetFlippedRelativeDimension(relativeDimension, bounds);
        }

        /// <summary>
        /// gets the centre of a corner radius on the edge of the ellipse.
        /// </summary>
        PointF RadiusCore => GetRadiusCore(Layer.DrawLocation);

        protected virtual float GetRadiusInPixels(RectangleF bounds)
        {
            // Example: a relative dimension of 100 and a radius of 0.25 give 25 pixels. A negative
            // dimension from flipped bounds gives a negative length.
            return GetRelativeDimension(bounds) * GetRadius(bounds);
        }

        Rectangle RadiusRectangle
        {
            get
            {
                PointF p = RadiusCore;
                Point P = Point.Round(p);
                // A 12 by 12 box centred on the rounded handle point. A handle at (50.4, 30.6)
                // rounds to (50, 31) and gives the box starting at (44, 25).
                return new Rectangle(P.X - 6, P.Y - 6, 12, 12);
            }
        }

        public override PointF[] GetHandlePoints(RectangleF r)
        {
            return new PointF[]
            {
                GetRadiusCore(r)
            };
        }

        protected override bool HandleContains(int x, int y)
        {
            bool contains = RadiusRectangle.Contains(x, y);

            if (!contains)
            {
                return false;
            }

            // A hit arms the radius drag state that SetHandlePos checks only while a vertex drag
            // is under way; otherwise the hit is reported and nothing is armed.
            if (IsDraggingVertex)
            {
                SetState(STATE_DRAGGINGRADIUS, contains);
            }

            return true;
        }

        protected virtual float GetRadiusFromHandlePos(RectangleF r, PointF p)
        {
            // The default mapping reads the pointer's horizontal distance from the left edge. With
            // Left 10, a relative dimension of 100 and X at 35, the radius is 0.25.
            return (p.X - r.Left) / GetRelativeDimension(r);
        }

        protected override void SetHandlePos(RectangleF r, PointF p)
        {
            if (GetState(STATE_DRAGGINGRADIUS))
            {
                // Goes through the Radius setter, so a drag gets the same constraint, undo
                // grouping and dirty marking as any other change.
                Radius = GetRadiusFromHandlePos(r, p);
            }
        }

        public override XElement CreateXElement(IXWriter writer)
        {
            XElement e = base.CreateXElement(writer);

            // Writes the raw field, so the placeholder fallback and read-time cap in GetRadius do
            // not affect what is saved.
            e.Add(new XAttribute("radius", radius));

            return e;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);

            // The attribute must be present; the explicit float conversion throws when it is
            // missing.
            radius = (float)xelement.Attribute("radius");

        }

        protected RadiusDrawingShapeRenderer(SerializationInfo info, StreamingContext context)
   : base(info, context)
        {
        }

        [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "Existing parameter in base class")]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // This key must match the "radius" key that SetObjectData reads back.
            info.AddValue("radius", radius);
        }

        private sealed class RadiusDrawingShapeRendererRestoreState : ShapeRendererRestoreState
        {
            public float Radius { get; set; }
        }

        /// <summary>
        /// Returning the derived state type lets SaveRestorePoint and OnRestored recognise it and
        /// carry the radius.
        /// </summary>
        protected override ShapeRendererRestoreState GetRestoreState() => new RadiusDrawingShapeRendererRestoreState();

        protected override void SaveRestorePoint(ShapeRendererRestoreState rstate)
        {
            base.SaveRestorePoint(rstate);

            if (rstate is RadiusDrawingShapeRendererRestoreState rrstate)
                rrstate.Radius = radius;
        }

        protected override void OnRestored(ShapeRendererRestoreState rstate)
        {
            base.OnRestored(rstate);

            if (rstate is RadiusDrawingShapeRendererRestoreState rrstate)
            {
                // Marks the renderer dirty only when the saved radius differs from the current
                // field; the field itself is not assigned here.
                if (rrstate.Radius != radius)
                    MakeDirty(true);
            }
        }

        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            // The || stops at the first handler that claims the entry, so the radius is read only
            // from entries the base does not consume.
            return base.SetObjectData(entry, c, context)
            || Serialization.GetSingle(entry, c, "radius", ref radius);
        }
    }
}
