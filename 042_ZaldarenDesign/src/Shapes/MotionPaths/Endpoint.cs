/*
 * Provides the draggable handles for the two ends of a direction motion path. Endpoint is a shape
 * with no state of its own beyond its type and path. Its Location, handle location and apparent
 * location all pass through to the owning path for its EndpointType. EndpointLayer closes the
 * loop: its Location is the endpoint's zero-size handle rectangle, and dragging, offsetting and
 * snapping all end in the path's SetHandleLocation. Dragged paint output is suppressed.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Zaldaren.Design.Shapes.MotionPaths.Layers;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Shapes.MotionPaths
{
    internal sealed class Endpoint : Shape, IEndPoint, IDummyShape
    {
        public Endpoint(IDirectionMotionPath motionPath, MotionPathEndpointType endpointType)
        {
            MotionPath = motionPath;
            EndpointType = endpointType;
            // The endpoint's layer is created in the same Layers collection as the path's layer,
            // so the path must already have a layer.
            Layer = new EndpointLayer(this, motionPath.Layer.Layers);
        }

        public override RectangleF Location
        {
            // Reads through the layer, which reads back through GetHandleLocation, so the value
            // always reflects the motion path's current bounds.
            get => Layer.Location;
            set => Layer.Location = value;
        }

        public override string PluralTriggerDescription => string.Empty;

        public override bool SupportsStates => false;

        protected override string DefaultTypeName => "Endpoint";

        protected override System.Xml.Linq.XName XName => "Endpoint";

        public MotionPathEndpointType EndpointType { get; }

        public IDirectionMotionPath MotionPath { get; }

        public override void Delete()
        {
            // Only removes this endpoint's layer; the motion path and its bounds are left
            // unchanged.
            Layer.Layers.Remove(Layer);
        }

        protected override ISlideBase GetSlideCore()
        {
            return MotionPath.Slide;
        }

        public RectangleF GetHandleLocation()
        {
            // The handle is a point, wrapped as a rectangle of size zero at that point.
            return new RectangleF(MotionPath.GetHandleLocation(EndpointType), new SizeF());
        }

        public void SetHandleLocation(RectangleF location)
        {
            // Only the rectangle's corner is used; its size is ignored.
            MotionPath.SetHandleLocation(EndpointType, location.Location);
        }

        public PointF GetApparentLocation()
        {
            return MotionPath.GetApparentLocation(EndpointType);
        }

        // ReSharper disable once MemberCanBePrivate.Global
        public void OffsetApparentBounds(float x, float y)
        {
            // Only the endpoint whose type equals the layer's SelectedEndpoint moves; the other
            // one ignores the offset.
            if (MotionPath.DirectionMotionPathLayer.SelectedEndpoint != EndpointType)
            {
                return;
            }

            var apparentBounds = GetApparentLocation();
            // The offset is added to the drawn point. For example, an apparent point of (100, 50)
            // offset by (5, -3) becomes (105, 47), which is then written as the handle location.
            var newBounds = new PointF(apparentBounds.X + x, apparentBounds.Y + y);
            SetHandleLocation(new RectangleF(newBounds, SizeF.Empty));
        }
    }


    internal sealed class EndpointLayer : ShapeLayer
    {
        public EndpointLayer(IShape shape, Zaldaren.Drawing.Imaging.Layers layers) : base(layers, shape)
        {
        }

        /// <summary>
        /// Apparent bounds are a zero-size rectangle at the rotated endpoint position.
        /// </summary>
        public override RectangleF ApparentBounds => new RectangleF(Endpoint.GetApparentLocation(), new SizeF());

        public override PointF ApparentBoundsOrigin
        {
            get => base.ApparentBoundsOrigin;
            // A new origin moves the handle to that point, with zero size.
            set => Location = new RectangleF(value.X, value.Y, 0, 0);
        }

        internal IEndPoint Endpoint => (IEndPoint)Shape;

        public override RectangleF Location
        {
            get => Endpoint.GetHandleLocation();
            set => Endpoint.SetHandleLocation(value);
        }

        public override void Offset(float x, float y)
        {
            // Offsetting the layer moves the endpoint through OffsetApparentBounds instead of
            // shifting a stored rectangle.
            Endpoint.OffsetApparentBounds(x, y);
        }

        protected override bool CanMoveChildSelection(DragEdge dragEdge, Zaldaren.Drawing.Imaging.Layer layer)
        {
            return false;
        }

        protected internal override void PaintDrag(PaintLayeredEventArgs e)
        {
        }

        protected override void PaintDrag(Graphics graphics, Metafile metaFile, RectangleF destRect, RectangleF srcRect,
            PaintLayerEventArgs e)
        {
        }

        public override bool ShouldMouseUpDeselect(RectangleF selectionBounds)
        {
            return false;
        }

        #region Implementation

        internal void Snap(MouseEventArgs e)
        {
            // DragEdge is saved, temporarily set to SizeTL so snapping treats the handle point as
            // a top-left corner, and restored afterwards.
            var dragEdge = DragEdge;
            DragEdge = DragEdge.SizeTL;
            if (!SnapSelection(DragEdge.SizeTL, e))
            {
                // When nothing snaps, the handle goes to the raw mouse position.
                Endpoint.SetHandleLocation(new RectangleF(e.Location, new SizeF()));
            }

            DragEdge = dragEdge;
        }

        protected override bool SnapSelection(DragEdge dragedge, MouseEventArgs e)
        {
            return SnapSelection(dragedge, e, Location, true);
        }

        #endregion
    }
}
