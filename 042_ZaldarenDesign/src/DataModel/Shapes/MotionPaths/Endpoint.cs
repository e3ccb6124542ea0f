/*
 * Represents one end of a direction motion path as a shape with no geometry of its own. Its bounds
 * are read and written through an EndpointLayer placed beside the path's layer. Handle positions
 * are stored on the motion path and keyed by this endpoint's type. Moving by an offset only takes
 * effect while the path layer has this endpoint selected.
 */
using System.Drawing;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.DataModel.Design.Shapes.MotionPaths;
using Zaldaren.Design.Shapes.MotionPaths.Layers;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model;
using System.Collections.Generic;
using Zaldaren.Text;
using System.Xml.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Drawing;
using System.Windows;
using ApplicationResources = Zaldaren.Design.Properties.Resources;

namespace Zaldaren.Design.DataModel.Shapes.MotionPaths
{
    sealed class Endpoint : Shape<EndPointModel>, IEndPoint, IDummyShape
    {
        public Endpoint(IDirectionMotionPath motionPath, MotionPathEndpointType endpointType) : base(new EndPointModel())
        {
            MotionPath = motionPath;
            EndpointType = endpointType;

            #region Layer

            // The layer joins the same collection as the motion path's layer, which is the
            // collection Delete later removes it from.
            Layer = new EndpointLayer(this, motionPath.Layer.Layers);

            #endregion
        }

        public override RectangleF Location { get => Layer.Location; set => Layer.Location = value; }
        public override string PluralTriggerDescription => string.Empty;
        public override bool SupportsStates => false;
        protected override string DefaultTypeName => "Endpoint";
        public MotionPathEndpointType EndpointType { get; }
        public IDirectionMotionPath MotionPath { get; }

        /// <summary>
        /// Only this endpoint's layer leaves the collection; the motion path itself stays.
        /// </summary>
        public override void Delete()
        {
            Layer.Layers.Remove(Layer);
        }

        protected override ISlideBase GetSlideCore()
        {
            return MotionPath.Slide;
        }

        /// <summary>
        /// The handle is a point, so it comes back as a zero-size rectangle at the position the
        /// motion path reports.
        /// </summary>
        public RectangleF GetHandleLocation()
        {
            return new RectangleF(MotionPath.GetHandleLocation(EndpointType), new SizeF(0, 0));
        }

        /// <summary>
        /// Only the rectangle's top-left point is passed on; its size is ignored.
        /// </summary>
        public void SetHandleLocation(RectangleF location)
        {
            MotionPath.SetHandleLocation(EndpointType, location.Location);
        }

        public PointF GetApparentLocation() => MotionPath.GetApparentLocation(EndpointType);

        /// <summary>
        /// Example: an apparent location of (10, 20) with x = 5 and y = -3 moves the handle to (15,
        /// 17). If the other endpoint is selected, nothing moves.
        /// </summary>
        public void OffsetApparentBounds(float x, float y)
        {
            if (MotionPath.DirectionMotionPathLayer.SelectedEndpoint != EndpointType) return;

            var curApparentLocation = GetApparentLocation();
            var newApparentLocation = new PointF(curApparentLocation.X + x, curApparentLocation.Y + y);

            SetHandleLocation(new RectangleF(newApparentLocation, SizeF.Empty));
        }

        /// <summary>
        /// Explicit interface implementation that forwards to the base class's history recording.
        /// </summary>
        void IShape.AddHistory(string actionName)
        {
            base.AddHistory(actionName);
        }
    }
}
