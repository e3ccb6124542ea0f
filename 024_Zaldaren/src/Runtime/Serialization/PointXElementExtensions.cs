using System.Drawing;
using System.Globalization;
using System.Xml.Linq;

namespace Zaldaren.Runtime.Serialization
{
    /// <summary>
    /// Writes a <see cref="Point"/> or <see cref="PointF"/> as an element with x and y attributes and reads it back.
    /// </summary>
    public static class PointXElementExtensions
    {
        public static XElement CreateXElement(this Point point, XName name)
        {
            return new XElement(name,
                new XAttribute("x", point.X.ToString(CultureInfo.InvariantCulture)),
                new XAttribute("y", point.Y.ToString(CultureInfo.InvariantCulture)));
        }

        public static XElement CreateXElement(this PointF point, XName name)
        {
            return new XElement(name,
                new XAttribute("x", point.X.ToString(CultureInfo.InvariantCulture)),
                new XAttribute("y", point.Y.ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// A missing element or attribute reads as 0.
        /// </summary>
        public static Point ToPoint(this XElement element)
        {
            if (element == null)
                return Point.Empty;
            return new Point(ReadInt(element, "x"), ReadInt(element, "y"));
        }

        /// <summary>
        /// A missing element or attribute reads as 0.
        /// </summary>
        public static PointF ToPointF(this XElement element)
        {
            if (element == null)
                return PointF.Empty;
            return new PointF(ReadSingle(element, "x"), ReadSingle(element, "y"));
        }

        static float ReadSingle(XElement element, string name)
        {
            var attribute = element.Attribute(name);
            return attribute == null ? 0 : float.Parse(attribute.Value, CultureInfo.InvariantCulture);
        }

        static int ReadInt(XElement element, string name)
        {
            var attribute = element.Attribute(name);
            return attribute == null ? 0 : int.Parse(attribute.Value, CultureInfo.InvariantCulture);
        }
    }
}
