/*
 * Arrow sizes with XML names, each carrying a pair of numbers in its ArrowSize attribute; Default
 * (0) has no pair.
 */
using System.Xml.Serialization;
using Zaldaren.Attributes;
using Zaldaren.Localization.Resources;

namespace Zaldaren.Enums
{
    [LocalizableDescription(typeof(ArrowSizeInfo))]
    public enum ArrowSize
    {
        [XmlEnum("def")]
        Default = 0,
        /// <summary>
        /// The first number is 2 for sizes 1 to 3, 3 for sizes 4 to 6 and 5 for sizes 7 to 9, while
        /// the second cycles 2, 3, 5, so the nine members cover every pairing.
        /// </summary>
        [XmlEnum("size1")]
        [ArrowSize(2.0F, 2.0F)]
        Size1 = 1,
        [XmlEnum("size2")]
        [ArrowSize(2.0F, 3.0F)]
        Size2 = 2,
        [XmlEnum("size3")]
        [ArrowSize(2.0F, 5.0F)]
        Size3 = 3,
        [XmlEnum("size4")]
        [ArrowSize(3.0F, 2.0F)]
        Size4 = 4,
        [XmlEnum("size5")]
        [ArrowSize(3.0F, 3.0F)]
        Size5 = 5,
        [XmlEnum("size6")]
        [ArrowSize(3.0F, 5.0F)]
        Size6 = 6,
        [XmlEnum("size7")]
        [ArrowSize(5.0F, 2.0F)]
        Size7 = 7,
        [XmlEnum("size8")]
        [ArrowSize(5.0F, 3.0F)]
        Size8 = 8,
        [XmlEnum("size9")]
        [ArrowSize(5.0F, 5.0F)]
        Size9 = 9
    }
}
