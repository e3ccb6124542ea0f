using System;
using System.Drawing;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design
{
    /// <summary>
    /// The corner radii of a shape. A positive RadiusAll rounds every corner alike and overrides
    /// the single corners. With UsePercentages a radius is a fraction of the shape's shorter side
    /// (0.25 for 25 %), otherwise it is in pixels. The New... methods return a changed copy, which
    /// the shape takes as its new corners (so the change goes through the shape's undo).
    /// </summary>
    [Serializable]
    public sealed class RoundedCorners : IHistoryData, ISerializable
    {
        [NonSerialized]
        private IShape shape;

        public RoundedCorners(IShape shape, bool usePercentages, float radiusAll)
        {
            this.shape = shape;
            UsePercentages = usePercentages;
            RadiusAll = radiusAll;
        }

        public RoundedCorners(RoundedCorners other)
        {
            shape = other.shape;
            CopyValues(other);
        }

        public RoundedCorners(RoundedCorners other, CopyOptions copyOptions) : this(other)
        {
        }

        public RoundedCorners(XElement xelement, IXContext context)
        {
            ReadXElement(xelement, context);
        }

        private RoundedCorners(SerializationInfo info, StreamingContext context)
        {
            SetObjectData(info, context);
        }

        public bool UsePercentages { get; private set; }

        public float RadiusAll { get; private set; }

        public float RadiusTopLeft { get; private set; }

        public float RadiusTopRight { get; private set; }

        public float RadiusBottomRight { get; private set; }

        public float RadiusBottomLeft { get; private set; }

        public float RadiusAllPixels => ToPixels(RadiusAll);

        public float RadiusTopLeftPixels => ToPixels(RadiusTopLeft);

        public float RadiusTopRightPixels => ToPixels(RadiusTopRight);

        public float RadiusBottomRightPixels => ToPixels(RadiusBottomRight);

        public float RadiusBottomLeftPixels => ToPixels(RadiusBottomLeft);

        /// <summary>
        /// The shape whose size the percentages refer to.
        /// </summary>
        public void SetShape(IShape owner)
        {
            shape = owner;
        }

        public RoundedCorners NewAll(float radius)
        {
            var result = new RoundedCorners(this);
            result.RadiusAll = radius;
            result.RadiusTopLeft = result.RadiusTopRight = result.RadiusBottomRight = result.RadiusBottomLeft = radius;
            return result;
        }

        public RoundedCorners NewTopLeft(float radius) => NewCorner(result => result.RadiusTopLeft = radius);

        public RoundedCorners NewTopRight(float radius) => NewCorner(result => result.RadiusTopRight = radius);

        public RoundedCorners NewBottomRight(float radius) => NewCorner(result => result.RadiusBottomRight = radius);

        public RoundedCorners NewBottomLeft(float radius) => NewCorner(result => result.RadiusBottomLeft = radius);

        /// <summary>
        /// A copy in the other unit; the radii are converted through the shape's shorter side, so
        /// the corners keep their look.
        /// </summary>
        public RoundedCorners NewUsePercentages(bool usePercentages)
        {
            var result = new RoundedCorners(this);
            if (usePercentages == UsePercentages)
            {
                return result;
            }

            float side = ShorterSide;
            Func<float, float> convert = usePercentages
                ? radius => side > 0 ? radius / side : 0f
                : radius => radius * side;

            result.UsePercentages = usePercentages;
            result.RadiusAll = convert(RadiusAll);
            result.RadiusTopLeft = convert(RadiusTopLeft);
            result.RadiusTopRight = convert(RadiusTopRight);
            result.RadiusBottomRight = convert(RadiusBottomRight);
            result.RadiusBottomLeft = convert(RadiusBottomLeft);
            return result;
        }

        /// <summary>
        /// Mirrors the corners left to right, as the shape is flipped.
        /// </summary>
        public void FlipHorizontal()
        {
            (RadiusTopLeft, RadiusTopRight) = (RadiusTopRight, RadiusTopLeft);
            (RadiusBottomLeft, RadiusBottomRight) = (RadiusBottomRight, RadiusBottomLeft);
        }

        /// <summary>
        /// Mirrors the corners top to bottom, as the shape is flipped.
        /// </summary>
        public void FlipVertical()
        {
            (RadiusTopLeft, RadiusBottomLeft) = (RadiusBottomLeft, RadiusTopLeft);
            (RadiusTopRight, RadiusBottomRight) = (RadiusBottomRight, RadiusTopRight);
        }

        /// <summary>
        /// A single corner changed: a common radius is first spread to the four corners, then the
        /// corner is set and the common radius dropped.
        /// </summary>
        private RoundedCorners NewCorner(Action<RoundedCorners> setCorner)
        {
            var result = new RoundedCorners(this);
            if (result.RadiusAll > 0)
            {
                result.RadiusTopLeft = result.RadiusTopRight = result.RadiusBottomRight = result.RadiusBottomLeft = result.RadiusAll;
            }

            result.RadiusAll = 0f;
            setCorner(result);
            return result;
        }

        private float ShorterSide
        {
            get
            {
                if (shape == null)
                {
                    return 0f;
                }

                var size = shape.Location.Size;
                return Math.Min(Math.Abs(size.Width), Math.Abs(size.Height));
            }
        }

        private float ToPixels(float radius) => UsePercentages ? radius * ShorterSide : radius;

        private void CopyValues(RoundedCorners other)
        {
            UsePercentages = other.UsePercentages;
            RadiusAll = other.RadiusAll;
            RadiusTopLeft = other.RadiusTopLeft;
            RadiusTopRight = other.RadiusTopRight;
            RadiusBottomRight = other.RadiusBottomRight;
            RadiusBottomLeft = other.RadiusBottomLeft;
        }

        #region XML

        public XElement CreateXElement(IXWriter writer, XName name)
        {
            return new XElement(name,
                new XAttribute("pct", UsePercentages),
                new XAttribute("all", RadiusAll.ToString(CultureInfo.InvariantCulture)),
                new XAttribute("tl", RadiusTopLeft.ToString(CultureInfo.InvariantCulture)),
                new XAttribute("tr", RadiusTopRight.ToString(CultureInfo.InvariantCulture)),
                new XAttribute("br", RadiusBottomRight.ToString(CultureInfo.InvariantCulture)),
                new XAttribute("bl", RadiusBottomLeft.ToString(CultureInfo.InvariantCulture)));
        }

        public void ReadXElement(XElement xelement, IXContext context)
        {
            UsePercentages = (bool?)xelement.Attribute("pct") ?? false;
            RadiusAll = (float?)xelement.Attribute("all") ?? 0f;
            RadiusTopLeft = (float?)xelement.Attribute("tl") ?? 0f;
            RadiusTopRight = (float?)xelement.Attribute("tr") ?? 0f;
            RadiusBottomRight = (float?)xelement.Attribute("br") ?? 0f;
            RadiusBottomLeft = (float?)xelement.Attribute("bl") ?? 0f;
        }

        #endregion

        #region Serialization and history

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("pct", UsePercentages);
            info.AddValue("all", RadiusAll);
            info.AddValue("tl", RadiusTopLeft);
            info.AddValue("tr", RadiusTopRight);
            info.AddValue("br", RadiusBottomRight);
            info.AddValue("bl", RadiusBottomLeft);
        }

        private void SetObjectData(SerializationInfo info, StreamingContext context)
        {
            UsePercentages = info.GetBoolean("pct");
            RadiusAll = info.GetSingle("all");
            RadiusTopLeft = info.GetSingle("tl");
            RadiusTopRight = info.GetSingle("tr");
            RadiusBottomRight = info.GetSingle("br");
            RadiusBottomLeft = info.GetSingle("bl");
        }

        public IHistoryState Save()
        {
            return HistoryState.FromISerializable(this, true);
        }

        public void Restore(IHistoryState state)
        {
            SetObjectData(state.Info, new StreamingContext(StreamingContextStates.Other));
        }

        #endregion
    }
}
