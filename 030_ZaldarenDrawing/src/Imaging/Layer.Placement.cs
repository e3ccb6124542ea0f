using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Undo;

namespace Zaldaren.Drawing.Imaging
{
    /// <summary>
    /// A layer of an image: its place on the stage (Location, Rotation) and what the drag and snap
    /// code reads of it.
    /// </summary>
    public partial class Layer
    {
        // Set while a drag has snapped the layer; widens the snap tolerance by one so it stays put.
        protected bool isSnapped;

        // The rectangles of the stage the dragged layer may snap to.
        protected readonly List<DragRectangle> dragrects = new List<DragRectangle>();

        public IImageContext StageContext { get; set; }

        public virtual RectangleF Location { get; set; }

        /// <summary>
        /// The location from before the current drag.
        /// </summary>
        public RectangleF OldLocation { get; protected set; }

        /// <summary>
        /// The rotation from before the current drag.
        /// </summary>
        public float OldRotation { get; protected set; }

        /// <summary>Keeps the location and rotation as they are now, as those from before a change.</summary>
        public void SaveLocation() => SaveLocation(Location, Rotation);

        public void SaveLocation(RectangleF location, float rotation)
        {
            OldLocation = location;
            OldRotation = rotation;
        }

        /// <summary>
        /// The turn of the layer about its centre, in degrees.
        /// </summary>
        public virtual float Rotation { get; set; }

        public bool Rotated => Rotation % 360f != 0f;

        public virtual bool LockAspectRatio { get; set; }

        protected virtual SizeF StageSize => StageContext?.StageSize ?? SizeF.Empty;

        protected RectangleF ViewPort => StageContext?.ViewPort ?? new RectangleF(PointF.Empty, StageSize);

        protected virtual bool CanSnapToMultiplePoints => true;

        protected virtual bool ShouldLockAspectRatio(DragEdge dragEdge) => LockAspectRatio && dragEdge.IsSizingCorner();

        /// <summary>
        /// Sizing with Ctrl held moves the opposite side too, so the centre stays put.
        /// </summary>
        protected bool IsResizingIsometrically(DragEdge dragEdge) => dragEdge.IsSizing() && (Control.ModifierKeys & Keys.Control) == Keys.Control;

        /// <summary>
        /// How much a horizontal snap distance changes the width: twice when both sides move
        /// (isometric sizing) and the change is taken for the width, else once.
        /// </summary>
        protected virtual float GetHorizontalSnapDistanceMultiplier(DragEdge dragEdge, DragEdge snappedEdge, bool forWidth)
        {
            return forWidth && IsResizingIsometrically(dragEdge) ? 2f : 1f;
        }

        /// <summary>
        /// The positions of the edges that move with the drag, as they show on the screen: the
        /// horizontal ones (top, bottom) by their Y, the vertical ones (left, right) by their X. A move
        /// takes every side, and the centre lines (keyed Move) when snapCenters is set.
        /// </summary>
        private (Dictionary<DragEdge, float> Horizontal, Dictionary<DragEdge, float> Vertical) GetSnapEdges(DragEdge draggedEdge, RectangleF bounds, bool snapCenters)
        {
            var apparent = bounds.NormalizeRectangle().RotateRectangle(Rotation);
            var edge = Rotated ? draggedEdge.ApparentSide(Rotation) : draggedEdge;
            var horizontal = new Dictionary<DragEdge, float>();
            var vertical = new Dictionary<DragEdge, float>();

            if (edge == DragEdge.Move || edge.IsSizingTop())
                horizontal[DragEdge.SizeT] = apparent.Top;
            if (edge == DragEdge.Move || edge.IsSizingBottom())
                horizontal[DragEdge.SizeB] = apparent.Bottom;
            if (edge == DragEdge.Move || edge.IsSizingLeft())
                vertical[DragEdge.SizeL] = apparent.Left;
            if (edge == DragEdge.Move || edge.IsSizingRight())
                vertical[DragEdge.SizeR] = apparent.Right;

            if (edge == DragEdge.Move && snapCenters)
            {
                horizontal[DragEdge.Move] = apparent.Top + apparent.Height / 2f;
                vertical[DragEdge.Move] = apparent.Left + apparent.Width / 2f;
            }

            return (horizontal, vertical);
        }

        public virtual object Clone()
        {
            return MemberwiseClone();
        }
    }
}
