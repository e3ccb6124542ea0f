/*
 * Models a motion path whose geometry comes from a direction: setting Direction discards the
 * current path and has the subclass rebuild its bounds for that direction. It also owns a lazily
 * built pair of Start and End handle objects that editing code reaches through GetAllChildren and
 * GetSelectedChildren. Handle reads and writes go through the abstract GetHandleLocation and
 * SetHandleLocationInternal. SetHandleLocation wraps the write so the layer is flagged as moved
 * only when Location actually changed. Direction is stored for binary serialization under
 * "direction" and for XML as the "dir" attribute.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.Design.Shapes.MotionPaths.Layers;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model;

namespace Zaldaren.Design.Shapes.MotionPaths
{
    [Serializable]
    public abstract class DirectionMotionPath : MotionPath, IDirectionMotionPath
    {
        /// <summary>
        /// Stays empty until GetAllChildren first runs, which fills it with one Start and one End
        /// endpoint. Delete empties it again.
        /// </summary>
        private readonly IList<IEndPoint> endpoints = new List<IEndPoint>();
        private MotionPathDirection direction;

        protected DirectionMotionPath()
        {
        }

        protected DirectionMotionPath(DirectionMotionPath other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            // Only the direction is copied. The endpoints list starts empty in the copy, and
            // GetAllChildren builds fresh endpoints bound to the new path.
            direction = other.direction;
        }

        protected DirectionMotionPath(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        protected DirectionMotionPath(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public MotionPathDirection Direction
        {
            get => direction;
            // The order matters: the field is stored first, then the path is reset and the bounds
            // are rebuilt for the new direction, then the shape is marked dirty.
            set
            {
                direction = value;
                UpdatePathFromDirection(direction);
                MakeDirty(true);
            }
        }

        /// <summary>
        /// The cast throws if Layer is not a DirectionMotionPathLayer.
        /// </summary>
        public DirectionMotionPathLayer DirectionMotionPathLayer => (DirectionMotionPathLayer)Layer;

        protected override void DisposeManagedResources()
        {
            foreach (var endpoint in endpoints)
            {
                endpoint.Dispose();
            }

            base.DisposeManagedResources();
        }

        #region Serialization

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("direction", direction);
        }

        public override void SetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.SetObjectData(info, context);
            // Assigns the field rather than the property, so reading the value does not reset the
            // path or rebuild the bounds.
            direction = (MotionPathDirection)info.GetValue("direction", typeof(MotionPathDirection));
        }

        public override XElement CreateXElement(IXWriter writer)
        {
            var xelement = base.CreateXElement(writer);
            xelement.Add(EnumValue.ToXAttribute("dir", direction));
            return xelement;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);
            // As in SetObjectData, the field is set directly so the geometry read by the base
            // class is not replaced by the default bounds for this direction.
            direction = xelement.Attribute<MotionPathDirection>("dir");
        }

        #endregion

        #region Implementation

        public override void Delete()
        {
            // Each endpoint removes its own layer from the layers collection. The list is then
            // cleared so a later GetAllChildren creates new endpoints.
            foreach (var endpoint in endpoints)
            {
                endpoint.Delete();
            }

            endpoints.Clear();
            base.Delete();
        }

        public IEnumerable<IShape> GetSelectedChildren()
        {
            // GetAllChildren creates the endpoints if needed. HasFlag keeps every endpoint whose
            // type bit is set in the layer's SelectedEndpoint value, and ToList returns a snapshot
            // rather than a lazy query.
            return GetAllChildren()
                .Where(endpoint => DirectionMotionPathLayer.SelectedEndpoint.HasFlag(endpoint.EndpointType))
                .ToList();
        }

        public IEnumerable<IShape> GetChildrenForTabOrder()
        {
            return Array.Empty<IShape>();
        }

        public void SetHandleLocation(MotionPathEndpointType motionPathEndpointType, PointF newLocation)
        {
            var oldLocation = Location;
            SetHandleLocationInternal(motionPathEndpointType, newLocation);
            // Location is compared before and after the write, so a move that leaves the bounds
            // unchanged does not set HasMoved.
            if (!oldLocation.Equals(Location))
            {
                Layer.HasMoved = true;
            }
        }

        public abstract PointF GetHandleLocation(MotionPathEndpointType motionPathEndpointType);

        protected abstract void SetHandleLocationInternal(MotionPathEndpointType motionPathEndpointType, PointF newLocation);

        public IEnumerable<IEndPoint> GetAllChildren()
        {
            if (!endpoints.Any())
            {
                endpoints.Add(new Endpoint(this, MotionPathEndpointType.Start));
                endpoints.Add(new Endpoint(this, MotionPathEndpointType.End));
            }

            return endpoints;
        }

        internal static void SwapPoints(ref PointF point1, ref PointF point2)
        {
            var tmp = point2;
            var tmp2 = point1;
            point1 = tmp;
            point2 = tmp2;
        }

        internal abstract PointF GetStartPoint(RectangleF bounds, MotionPathDirection? direction);
        internal abstract PointF GetEndPoint(RectangleF bounds, MotionPathDirection? direction);

        public override PointF GetStartPoint(RectangleF bounds)
        {
            // Callers without a direction pass null, so subclasses work from the bounds alone.
            return GetStartPoint(bounds, null);
        }

        public override PointF GetEndPoint(RectangleF bounds)
        {
            return GetEndPoint(bounds, null);
        }

        public PointF GetApparentLocation(MotionPathEndpointType motionPathEndpointType)
        {
            PointF point;
            switch (motionPathEndpointType)
            {
                case MotionPathEndpointType.Start:
                    // Yields the unrotated point for the current bounds. The result is then turned
                    // by Rotation about the bounds centre to give the point as drawn. Any type
                    // other than Start or End throws.
                    point = GetStartPoint(Location);
                    break;
                case MotionPathEndpointType.End:
                    point = GetEndPoint(Location);
                    break;
                default:
                    throw new NotSupportedException();
            }

            return point.RotatePoint(Location.CenterPt(), Rotation);
        }
        
        protected abstract void UpdateBoundsFromDirection(MotionPathDirection pathDirection);

        protected override void SetDefaultBounds()
        {
            UpdatePathFromDirection(Direction);
        }

        private void UpdatePathFromDirection(MotionPathDirection pathDirection)
        {
            // The path is reset before the subclass writes the new bounds, so the rebuilt geometry
            // comes only from the direction.
            ResetPath();
            UpdateBoundsFromDirection(pathDirection);
        }

        #endregion
    }
}
