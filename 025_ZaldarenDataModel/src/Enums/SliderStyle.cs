using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// Enum representing the style options for the slider shape.
    /// </summary>
    public enum SliderStyle
    {
        /// <summary>
        /// Default style.
        /// </summary>
        [XmlEnum("def")]
        Default,

        /// <summary>
        /// Style 1: Triangle at the bottom of rounded rectangle.
        /// </summary>
        [XmlEnum("style1")]
        Style1,

        /// <summary>
        /// Style 2: Flag on vertical bar.
        /// </summary>
        [XmlEnum("style2")]
        Style2,

        /// <summary>
        /// Style 3: Triangle on vertical bar.
        /// </summary>
        [XmlEnum("style3")]
        Style3,

        /// <summary>
        /// Style 4: Triangle pointing right.
        /// </summary>
        [XmlEnum("style4")]
        Style4,

        /// <summary>
        /// Style 5: Triangle pointing up.
        /// </summary>
        [XmlEnum("style5")]
        Style5,

        /// <summary>
        /// Style 6: Oval with double horizontal lines.
        /// </summary>
        [XmlEnum("style6")]
        Style6,

        /// <summary>
        /// Style 7: Oval with arrows on horizontal lines.
        /// </summary>
        [XmlEnum("style7")]
        Style7,

        /// <summary>
        /// Square 1: Purple triangle pointing right.
        /// </summary>
        [XmlEnum("sqr1")]
        Square1,

        /// <summary>
        /// Square 3: Plastic scale.
        /// </summary>
        [XmlEnum("sqr3")]
        Square3,

        /// <summary>
        /// Square 4: Ribbon with tassel.
        /// </summary>
        [XmlEnum("sqr4")]
        Square4,

        /// <summary>
        /// Square 5: Purple knob with horizontal lines.
        /// </summary>
        [XmlEnum("sqr5")]
        Square5,

        /// <summary>
        /// Square 6: Purple knob with arrows on horizontal lines.
        /// </summary>
        [XmlEnum("sqr6")]
        Square6,

        /// <summary>
        /// Square 7: Purple knob with prongs.
        /// </summary>
        [XmlEnum("sqr7")]
        Square7,

        /// <summary>
        /// Mini 1: Purple triangle pointing right.
        /// </summary>
        [XmlEnum("mini1")]
        Mini1,

        /// <summary>
        /// Mini 3: Plastic scale.
        /// </summary>
        [XmlEnum("mini3")]
        Mini3,

        /// <summary>
        /// Mini 4: Ribbon with tassel.
        /// </summary>
        [XmlEnum("mini4")]
        Mini4,

        /// <summary>
        /// Mini 5: Purple knob with horizontal lines.
        /// </summary>
        [XmlEnum("mini5")]
        Mini5,

        /// <summary>
        /// Mini 6: Purple knob with arrows on horizontal lines.
        /// </summary>
        [XmlEnum("mini6")]
        Mini6,

        /// <summary>
        /// Mini 7: Purple knob with prongs.
        /// </summary>
        [XmlEnum("mini7")]
        Mini7,
    }
}
