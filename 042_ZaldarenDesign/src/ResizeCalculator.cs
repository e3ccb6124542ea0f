using System;
using System.Drawing;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Microsoft.Extensions.Logging;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design
{
    /// <summary>
    /// Works out where an object goes when the project (slide) size changes: scaled by the size
    /// ratio, shifted by the size change as the fill anchor says, or moved by the crop origin.
    /// Update records the mode and the two sizes; CalculateBounds then maps each object's bounds.
    /// </summary>
    [Serializable]
    public sealed class ResizeCalculator : IResizeCalculator, ISerializable
    {
        private static class SerializationConstants
        {
            internal const string Mode = nameof(Mode);
            internal const string FillAnchor = nameof(FillAnchor);
            internal const string CropRectangle = nameof(CropRectangle);
            internal const string CurrentSize = nameof(CurrentSize);
            internal const string LastSize = nameof(LastSize);
            internal const string Version = nameof(Version);
        }

        private ResizeFillAnchor fillAnchor = ResizeFillAnchor.TopLeft;
        private Size lastSize;
        private ulong version = 1;

        public ResizeMode Mode { get; set; } = ResizeMode.Scale;

        public Rectangle CropRectangle { get; set; }

        /// <summary>
        /// The size after the resize.
        /// </summary>
        public Size CurrentSize { get; private set; }

        public ResizeCalculator()
        {
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        public ResizeCalculator(ResizeCalculator other, CopyOptions copyOptions)
        {
            Mode = other.Mode;
            fillAnchor = other.fillAnchor;
            CropRectangle = other.CropRectangle;
            CurrentSize = other.CurrentSize;
            lastSize = other.lastSize;
            version = other.version;
        }

        public ResizeCalculator(XElement xelement, IXContext context)
        {
            Mode = xelement.Attribute("mode", ResizeMode.Scale);
            fillAnchor = xelement.Attribute("fillA", ResizeFillAnchor.TopLeft);
            version = (ulong?)xelement.Attribute("v") ?? 1;
            CropRectangle = ReadRectangle(xelement.Element("crop"));
            CurrentSize = ReadRectangle(xelement.Element("cur")).Size;
            lastSize = ReadRectangle(xelement.Element("last")).Size;
        }

        private ResizeCalculator(SerializationInfo info, StreamingContext context)
        {
            Mode = (ResizeMode)info.GetInt32(SerializationConstants.Mode, (int)Mode);
            fillAnchor = (ResizeFillAnchor)info.GetInt32(SerializationConstants.FillAnchor, (int)fillAnchor);
            CropRectangle = (Rectangle)info.GetValue(SerializationConstants.CropRectangle, typeof(Rectangle));
            CurrentSize = info.GetSize(SerializationConstants.CurrentSize, Size.Empty);
            lastSize = info.GetSize(SerializationConstants.LastSize, Size.Empty);
            version = info.GetUInt64(SerializationConstants.Version, 1);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(SerializationConstants.Mode, (int)Mode);
            info.AddValue(SerializationConstants.FillAnchor, (int)fillAnchor);
            info.AddValue(SerializationConstants.CropRectangle, CropRectangle);
            info.AddValue(SerializationConstants.CurrentSize, CurrentSize);
            info.AddValue(SerializationConstants.LastSize, lastSize);
            info.AddValue(SerializationConstants.Version, version);
        }

        public XElement CreateXElement(IXWriter writer, XName? name = null)
        {
            return new XElement(name ?? "szCalc",
                EnumValue.ToXAttribute("mode", Mode),
                EnumValue.ToXAttribute("fillA", fillAnchor),
                new XAttribute("v", version),
                WriteRectangle("crop", CropRectangle),
                WriteRectangle("cur", new Rectangle(Point.Empty, CurrentSize)),
                WriteRectangle("last", new Rectangle(Point.Empty, lastSize)));
        }

        private static XElement WriteRectangle(XName name, Rectangle rectangle) =>
            new XElement(name, new XAttribute("x", rectangle.X), new XAttribute("y", rectangle.Y),
                new XAttribute("cx", rectangle.Width), new XAttribute("cy", rectangle.Height));

        private static Rectangle ReadRectangle(XElement element) =>
            element == null
                ? Rectangle.Empty
                : new Rectangle((int?)element.Attribute("x") ?? 0, (int?)element.Attribute("y") ?? 0,
                    (int?)element.Attribute("cx") ?? 0, (int?)element.Attribute("cy") ?? 0);

        /// <summary>
        /// Records the settings and sizes of a resize; each update raises the version.
        /// </summary>
        public void Update(ResizeMode mode, ResizeFillAnchor fillAnchor, Rectangle cropRectangle, Size newSize, Size oldSize)
        {
            Mode = mode;
            this.fillAnchor = fillAnchor;
            CropRectangle = cropRectangle;
            CurrentSize = newSize;
            lastSize = oldSize;
            version++;
            Loggers.Resize.LogInformation(string.Format(CultureInfo.InvariantCulture, "ResizeCalculator.Update(mode={0}, fillAnchor={1}, cropRectangle={2}, newSize={3}, oldSize={4})", mode, fillAnchor, cropRectangle, newSize, oldSize));
        }

        /// <summary>
        /// Maps bounds by the sizes of the last Update; bounds that would come out as NaN (a zero old
        /// size) stay as they are.
        /// </summary>
        public RectangleF CalculateBounds(RectangleF bounds, bool lockAspectRatio)
        {
            RectangleF value = Mode switch
            {
                ResizeMode.Scale => CalculateScaleBounds(CurrentSize, lastSize, bounds, lockAspectRatio),
                ResizeMode.Crop => new RectangleF(new PointF(bounds.X - CropRectangle.X, bounds.Y - CropRectangle.Y), bounds.Size),
                ResizeMode.Fill => CalculateFillBounds(CurrentSize, lastSize, bounds),
                _ => throw new NotSupportedException()
            };
            return value.IsNan() ? bounds : value;
        }

        /// <summary>
        /// Scales position and size by the size ratio; with a locked aspect ratio the size shrinks to
        /// keep its proportions within the original size scaled by the larger ratio.
        /// </summary>
        private static RectangleF CalculateScaleBounds(Size newSize, Size oldSize, RectangleF bounds, bool lockAspectRatio)
        {
            var ratio = new SizeF((float)newSize.Width / oldSize.Width, (float)newSize.Height / oldSize.Height);
            var value = new RectangleF(bounds.Left * ratio.Width, bounds.Top * ratio.Height, bounds.Width * ratio.Width, bounds.Height * ratio.Height);
            if (lockAspectRatio)
            {
                var maxRatio = Math.Max(1f, Math.Max(ratio.Width, ratio.Height));
                var locked = DrawingHelper.ShrinkRectangleToFit(value, new RectangleF(0, 0, bounds.Width * maxRatio, bounds.Height * maxRatio));
                value = new RectangleF(value.X, value.Y, locked.Width, locked.Height);
            }
            return value;
        }

        /// <summary>
        /// Keeps the size and shifts by the size change: none for a left or top anchor, half for a
        /// centre one, all of it for a right or bottom one.
        /// </summary>
        private RectangleF CalculateFillBounds(Size newSize, Size oldSize, RectangleF bounds)
        {
            float dx = newSize.Width - oldSize.Width;
            float dy = newSize.Height - oldSize.Height;
            var (fx, fy) = fillAnchor switch
            {
                ResizeFillAnchor.TopLeft => (0f, 0f),
                ResizeFillAnchor.TopCenter => (0.5f, 0f),
                ResizeFillAnchor.TopRight => (1f, 0f),
                ResizeFillAnchor.MiddleLeft => (0f, 0.5f),
                ResizeFillAnchor.MiddleCenter => (0.5f, 0.5f),
                ResizeFillAnchor.MiddleRight => (1f, 0.5f),
                ResizeFillAnchor.BottomLeft => (0f, 1f),
                ResizeFillAnchor.BottomCenter => (0.5f, 1f),
                ResizeFillAnchor.BottomRight => (1f, 1f),
                _ => (0f, 0f)
            };
            return new RectangleF(new PointF(bounds.X + dx * fx, bounds.Y + dy * fy), bounds.Size);
        }

        /// <summary>
        /// A copy with the same settings.
        /// </summary>
        public object Clone() => MemberwiseClone();
    }
}
