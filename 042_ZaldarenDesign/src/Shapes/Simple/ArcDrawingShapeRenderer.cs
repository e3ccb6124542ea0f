/*
 * Keeps two arc angles in degrees for a drawing shape's renderer, shows them as two drag handles,
 * and saves them through XML, binary serialization, copy construction and undo restore points. The
 * AngleOne and AngleTwo setters pass in any undo grouping kept from an earlier change, set
 * VertexSet and mark the renderer dirty. Commit drops those groupings, so the next change gets a
 * fresh one. Until VertexSet is true, GetAngle reads the angles from a placeholder renderer when
 * there is one. During a vertex drag, HandleContains sets a state flag for the grip that was hit,
 * and SetHandlePos turns the pointer into a new angle for that grip only.
 */
using Zaldaren.Collections;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Resources = Zaldaren.Design.Properties.Resources;

namespace Zaldaren.Design.Shapes.Simple
{
    [Serializable]
    public abstract class ArcDrawingShapeRenderer : DrawingShapeRenderer, IArcDrawingShapeRenderer
    {
        protected ArcDrawingShapeRenderer(IShape shape)
            : base(shape)
        {
        }

        protected ArcDrawingShapeRenderer(ArcDrawingShapeRenderer other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            // Only the angle values are copied; the undo groupings stay null, so the copy's
            // changes are not tied to the source's undo history.
            this.angleOne = other.angleOne;
            this.angleTwo = other.angleTwo;
        }

        protected ArcDrawingShapeRenderer(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        public override XElement CreateXElement(IXWriter writer)
        {
            var element = base.CreateXElement(writer);
            // These attribute names must match the ones ReadXElement reads back.
            element.Add(
                new XAttribute("angle1", this.angleOne),
                new XAttribute("angle2", this.angleTwo)
                );

            return element;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);
            // The explicit float conversion of an XAttribute throws when the attribute is missing,
            // so XML without both angle attributes cannot be read.
            this.angleOne = (float)xelement.Attribute("angle1");
            this.angleTwo = (float)xelement.Attribute("angle2");
        }

        public override void Commit()
        {
            base.Commit();
            // Clearing the groupings ends the current undo step for each angle; without this,
            // later changes would keep joining the grouping already passed back.
            this.angleOneHistory = null;
            this.angleTwoHistory = null;
        }

        public float AngleOne
        {
            get { return this.GetAngle(AngleType.AngleOne); }
            set
            {
                // An unchanged value creates no undo entry and does not mark the shape dirty.
                if (this.angleOne != value)
                {
                    // The grouping returned here is kept and passed back on the next change, so
                    // repeated changes, such as those during one drag, can be recorded against the
                    // same grouping until Commit clears it.
                    this.angleOneHistory = this.BeginOrAppendToUndoGrouping(this.angleOneHistory, Properties.Resources.ResizeObject, null);
                    this.angleOne = value;
                    // Once set, GetAngle stops falling back to the placeholder renderer's angles.
                    this.VertexSet = true;
                    this.MakeDirty(true);
                }
            }
        }

        public float AngleTwo
        {
            get { return this.GetAngle(AngleType.AngleTwo); }
            set
            {
                if (this.angleTwo != value)
                {
                    this.angleTwoHistory = this.BeginOrAppendToUndoGrouping(this.angleTwoHistory, Properties.Resources.ResizeObject, null);
                    this.angleTwo = value;
                    this.VertexSet = true;
                    this.MakeDirty(true);
                }
            }
        }

        public float GetAngle(AngleType angleType)
        {
            // While no vertex has been set, the placeholder's angles are shown, so an unedited
            // shape follows its placeholder.
            if (!this.VertexSet && this.PlaceholderRenderer is IArcDrawingShapeRenderer arcRenderer)
            {
                return arcRenderer.GetAngle(angleType);
            }

            // Any other enum value falls back to the first angle.
            return angleType switch
            {
                AngleType.AngleOne => this.angleOne,
                AngleType.AngleTwo => this.angleTwo,
                _ => this.angleOne
            };
        }

        private PointF GetAnglePointCore(AngleType angleType)
        {
            return this.GetAnglePointCore(this.Layer.DrawLocation, angleType);
        }

        protected virtual PointF GetAnglePointCore(RectangleF bounds, AngleType angleType)
        {
            // The angle is applied to the normalized rectangle, so for a frame with negative width
            // or height it is first mirrored on that axis to keep the point on the side the user
            // sees.
            var normalized = ImagingHelper.NormalizeRectangle(bounds);
            var angle = this.GetAngle(angleType);
            if (bounds.Height < 0)
            {
                angle = ImagingHelper.RotateFlipAngle(angle, RotateFlipType.RotateNoneFlipY);
            }

            if (bounds.Width < 0)
            {
                angle = ImagingHelper.RotateFlipAngle(angle, RotateFlipType.RotateNoneFlipX);
            }

            return ImagingHelper.PointFromEllipse(normalized, angle);
        }

        private Rectangle GetAngleRectangle(AngleType angleType)
        {
            // The grip is a 12 by 12 square centred on the rounded point; for example (100.4,
            // 50.6) rounds to (100, 51), giving a rectangle at (94, 45) that Contains matches for
            // x 94 to 105 and y 45 to 56.
            var point = Point.Round(this.GetAnglePointCore(angleType));
            return new Rectangle(point.X - 6, point.Y - 6, 12, 12);
        }

        public override PointF[] GetHandlePoints(RectangleF r)
        {
            // The handles come in a fixed order, first angle then second, for the bounds passed in
            // rather than the layer's draw location.
            return new[]
                   {
                       this.GetAnglePointCore(r, AngleType.AngleOne),
                       this.GetAnglePointCore(r, AngleType.AngleTwo)
                   };
        }

        protected override bool HandleContains(int x, int y)
        {
            // The first angle is tested first and the test short-circuits, so where both grips
            // overlap the first angle is the one picked for dragging.
            return this.HandleContains(x, y, AngleType.AngleOne) || HandleContains(x, y, AngleType.AngleTwo);
        }

        private bool HandleContains(int x, int y, AngleType angleType)
        {
            var gripRect = this.GetAngleRectangle(angleType);
            var ret = gripRect.Contains(x, y);
            if (!ret)
            {
                return false;
            }

            if (this.IsDraggingVertex)
            {
                this.SetState(STATE_DRAGGINGANGLEONE, false);
                this.SetState(STATE_DRAGGINGANGLETWO, false);
                switch (angleType)
                {
                    case AngleType.AngleOne:
                        this.SetState(STATE_DRAGGINGANGLEONE, ret);
                        break;
                    case AngleType.AngleTwo:
                        this.SetState(STATE_DRAGGINGANGLETWO, ret);
                        break;
                    default:
                        break;
                }
            }

            return true;
        }

        protected virtual float GetAngleFromHandlePos(RectangleF r, PointF p, AngleType angleType)
        {
            // Offsets are measured from the centre of the normalized frame, and their signs are
            // flipped on mirrored axes so the angle matches what GetAnglePointCore would produce.
            PointF pt = ImagingHelper.CenterPt(ImagingHelper.NormalizeRectangle(r));
            float h = p.Y - pt.Y;
            float w = p.X - pt.X;
            if (r.Width < 0)
            {
                w *= -1;
            }

            if (r.Height < 0)
            {
                h *= -1;
            }

            // Atan2 of (h, w) in screen coordinates, where y grows downward: a point straight
            // below the centre gives 90, a point to the left gives 180, and one straight above
            // gives -90, which the next step turns into 270, so results fall in 0 up to but not
            // including 360.
            float angle = ImagingHelper.Radian2Degree((float)Math.Atan2(h, w));
            if (angle < 0)
            {
                angle = 360f + angle;
            }

            return angle;
        }

        protected override void SetHandlePos(RectangleF r, PointF p)
        {
            // If neither dragging flag is set, the pointer changes nothing.
            if (this.GetState(STATE_DRAGGINGANGLEONE))
            {
                this.AngleOne = this.GetAngleFromHandlePos(r, p, AngleType.AngleOne);
            }
            else if (this.GetState(STATE_DRAGGINGANGLETWO))
            {
                this.AngleTwo = this.GetAngleFromHandlePos(r, p, AngleType.AngleTwo);
            }
        }

        protected ArcDrawingShapeRenderer(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // These keys must match the ones SetObjectData looks for.
            info.AddValue("angleOne", this.angleOne);
            info.AddValue("angleTwo", this.angleTwo);
        }

        protected override ShapeRenderer.ShapeRendererRestoreState GetRestoreState()
        {
            // Returning the subclass lets SaveRestorePoint store the angles along with the base
            // state.
            return new ArcDrawingShapeRendererRestoreState();
        }

        protected override void SaveRestorePoint(ShapeRenderer.ShapeRendererRestoreState rstate)
        {
            base.SaveRestorePoint(rstate);
            if (rstate is ArcDrawingShapeRendererRestoreState restoreState)
            {
                restoreState.AngleOne = this.angleOne;
                restoreState.AngleTwo = this.angleTwo;
            }
        }

        protected override void OnRestored(ShapeRenderer.ShapeRendererRestoreState rstate)
        {
            base.OnRestored(rstate);
            if (rstate is ArcDrawingShapeRendererRestoreState restoreState)
            {
                // The shape is marked dirty only when the saved angles differ from the current
                // fields.
                if (restoreState.AngleOne != this.angleOne ||
                    restoreState.AngleTwo != this.angleTwo)
                {
                    this.MakeDirty(true);
                }
            }
        }

        protected override bool SetObjectData(
            SerializationEntry entry,
            IFormatterConverter c,
            StreamingContext context)
        {
            // Each entry is offered to the base first and then matched against each angle key;
            // true means the entry was consumed.
            if (base.SetObjectData(entry, c, context))
            {
                return true;
            }

            if (Serialization.GetSingle(entry, c, "angleOne", ref this.angleOne))
            {
                return true;
            }

            return Serialization.GetSingle(entry, c, "angleTwo", ref this.angleTwo);
        }

        /// <summary>
        /// Flag values passed to SetState and GetState to record which angle grip is being dragged.
        /// </summary>
        protected const int STATE_DRAGGINGANGLEONE = 1;
        protected const int STATE_DRAGGINGANGLETWO = 2;

        /// <summary>
        /// Undo groupings that are reused across successive changes to each angle and cleared by
        /// Commit.
        /// </summary>
        private IUndoGroup angleOneHistory;
        protected float angleOne;

        protected IUndoGroup angleTwoHistory;
        protected float angleTwo;

        protected class ArcDrawingShapeRendererRestoreState : ShapeRendererRestoreState
        {
            public float AngleOne { get; set; }
            public float AngleTwo { get; set; }
        }
    }
}
