using System.Drawing;
using System.Globalization;
using System.Xml.Linq;

namespace Zaldaren.Runtime.Serialization
{
    /// <summary>
    /// Writes a <see cref="Rectangle"/> or <see cref="RectangleF"/> as an element with x, y, w and h
    /// attributes and reads it back, as <see cref="PointXElementExtensions"/> and
    /// <see cref="SizeXElementExtensions"/> do for a point and a size.
    /// </summary>
    public static class RectangleXElementExtensions
    {
        public static XElement CreateXElement(this Rectangle rectangle, XName name)
        {
            return new XElement(name,
                new XAttribute("x", rectangle.X.ToString(CultureInfo.InvariantCulture)),
                new XAttribute("y", rectangle.Y.ToString(CultureInfo.InvariantCulture)),
                new XAttribute("w", rectangle.Width.ToString(CultureInfo.InvariantCulture)),
                new XAttribute("h", rectangle.Height.ToString(CultureInfo.InvariantCulture)));
        }

        public static XElement CreateXElement(this RectangleF rectangle, XName name)
        {
            return new XElement(name,
                new XAttribute("x", rectangle.X.ToString(CultureInfo.InvariantCulture)),
                new XAttribute("y", rectangle.Y.ToString(CultureInfo.InvariantCulture)),
                new XAttribute("w", rectangle.Width.ToString(CultureInfo.InvariantCulture)),
                new XAttribute("h", rectangle.Height.ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// A missing element or attribute reads as 0.
        /// </summary>
        public static Rectangle ToRectangle(this XElement element)
        {
            if (element == null)
                return Rectangle.Empty;
            return new Rectangle((int)ReadSingle(element, "x"), (int)ReadSingle(element, "y"),
                (int)ReadSingle(element, "w"), (int)ReadSingle(element, "h"));
        }

        /// <summary>
        /// A missing element or attribute reads as 0.
        /// </summary>
        public static RectangleF ToRectangleF(this XElement element)
        {
            if (element == null)
                return RectangleF.Empty;
            return new RectangleF(ReadSingle(element, "x"), ReadSingle(element, "y"),
                ReadSingle(element, "w"), ReadSingle(element, "h"));
        }

        static float ReadSingle(XElement element, string name)
        {
            var attribute = element.Attribute(name);
            return attribute == null ? 0 : float.Parse(attribute.Value, CultureInfo.InvariantCulture);
        }
    }
}
