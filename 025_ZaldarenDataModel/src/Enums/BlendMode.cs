/*
 * Lists 22 layer blend modes plus Default, each written to XML under a short XmlEnum name, with
 * display text from BlendModeInfo.
 */
using System.Xml.Serialization;

using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums
{
    [LocalizableDescription(typeof(BlendModeInfo))]
    public enum BlendMode
    {
        [XmlEnum("def")]
        Default = 0,

        [XmlEnum("norm")]
        Normal = 1,

        [XmlEnum("ovrly")]
        Overlay = 2,

        [XmlEnum("mult")]
        Multiply = 3,

        [XmlEnum("dark")]
        Darken = 4,

        /// <summary>
        /// ColorBurn is stored as "color" here, whereas BlendOperation stores it as "burn"; the two
        /// enums use different name sets and numbers.
        /// </summary>
        [XmlEnum("color")]
        ColorBurn = 5,

        [XmlEnum("lin")]
        LinearBurn = 6,

        [XmlEnum("light")]
        Lighten = 7,

        [XmlEnum("screen")]
        Screen = 8,

        [XmlEnum("clrDodge")]
        ColorDodge = 9,

        [XmlEnum("linDodge")]
        LinearDodge = 10,

        [XmlEnum("soft")]
        SoftLight = 11,

        [XmlEnum("hard")]
        HardLight = 12,

        [XmlEnum("vivid")]
        VividLight = 13,

        [XmlEnum("linLight")]
        LinearLight = 14,

        [XmlEnum("pinLight")]
        PinLight = 15,

        /// <summary>
        /// HardMix is stored as "mix", which does not contain its member name.
        /// </summary>
        [XmlEnum("mix")]
        HardMix = 16,

        [XmlEnum("diff")]
        Difference = 17,

        [XmlEnum("excl")]
        Exclusion = 18,

        /// <summary>
        /// Here "sub" means Subtract. The same XML strings map to unrelated members in other enums,
        /// so a value must be read with its own enum type.
        /// </summary>
        [XmlEnum("sub")]
        Subtract = 19,

        [XmlEnum("darkClr")]
        DarkerColor = 20,

        [XmlEnum("add")]
        Add = 21,

        [XmlEnum("lightClr")]
        LighterColor = 22,
    }
}
