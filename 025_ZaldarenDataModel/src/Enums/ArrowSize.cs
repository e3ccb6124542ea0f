/*
 * Defines nine arrowhead sizes plus Default. Each sized member carries an ArrowSizeAttribute with
 * two floats drawn from 2, 3 and 5, and display text comes from ArrowSizeInfo.
 */
using System.Xml.Serialization;

using Zaldaren.Attributes;
using ArrowSizeAttribute = Zaldaren.Enums.ArrowSizeAttribute;

namespace Zaldaren.DataModel.Enums
{
    [LocalizableDescription(typeof(ArrowSizeInfo))]
    public enum ArrowSize
    {
        [XmlEnum("def")]
        Default = 0,
        /// <summary>
        /// The first float steps once every three members and the second cycles 2, 3, 5 within each
        /// step, so Size4 is (3, 2) and Size8 is (5, 3); Default has no size attribute.
        /// </summary>
        [XmlEnum("size1")]
        [ArrowSizeAttribute(2f, 2f)]
        Size1 = 1,
        [XmlEnum("size2")]
        [ArrowSizeAttribute(2f, 3f)]
        Size2 = 2,
        [XmlEnum("size3")]
        [ArrowSizeAttribute(2f, 5f)]
        Size3 = 3,
        [XmlEnum("size4")]
        [ArrowSizeAttribute(3f, 2f)]
        Size4 = 4,
        [XmlEnum("size5")]
        [ArrowSizeAttribute(3f, 3f)]
        Size5 = 5,
        [XmlEnum("size6")]
        [ArrowSizeAttribute(3f, 5f)]
        Size6 = 6,
        [XmlEnum("size7")]
        [ArrowSizeAttribute(5f, 2f)]
        Size7 = 7,
        [XmlEnum("size8")]
        [ArrowSizeAttribute(5f, 3f)]
        Size8 = 8,
        [XmlEnum("size9")]
        [ArrowSizeAttribute(5f, 5f)]
        Size9 = 9
    }
}
