using System.Drawing;
using System.Globalization;
using System.Xml.Linq;

namespace Zaldaren.Runtime.Serialization
{
    /// <summary>
    /// Writes a <see cref="Size"/> or <see cref="SizeF"/> as an element with w and h attributes and reads it back, as
    /// <see cref="PointXElementExtensions"/> does for a point.
    /// </summary>
    public static class SizeXElementExtensions
    {
        public static XElement CreateXElement(this Size size, XName name)
        {
            return new XElement(name,
                new XAttribute("w", size.Width.ToString(CultureInfo.InvariantCulture)),
                new XAttribute("h", size.Height.ToString(CultureInfo.InvariantCulture)));
        }

        public static XElement CreateXElement(this SizeF size, XName name)
        {
            return new XElement(name,
                new XAttribute("w", size.Width.ToString(CultureInfo.InvariantCulture)),
                new XAttribute("h", size.Height.ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// A missing element or attribute reads as 0.
        /// </summary>
        public static Size ToSize(this XElement element)
        {
            if (element == null)
                return Size.Empty;
            return new Size(ReadInt(element, "w"), ReadInt(element, "h"));
        }

        /// <summary>
        /// A missing element or attribute reads as 0.
        /// </summary>
        public static SizeF ToSizeF(this XElement element)
        {
            if (element == null)
                return SizeF.Empty;
            return new SizeF(ReadSingle(element, "w"), ReadSingle(element, "h"));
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
