/*
 * Lists soft edge choices, each with its XML name and, through the SoftEdge attribute, its edge
 * size in pixels.
 */
using Zaldaren.Attributes;
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// Enum representing soft edge types with respective size in pixels.
    /// </summary>
    [LocalizableDescription(typeof(SoftEdgeTypeInfo))]
    public enum SoftEdgeType
    {
        /// <summary>
        /// Default, Custom and None all carry size 0, so the size alone cannot tell them apart.
        /// </summary>
        [XmlEnum("def")]
        [SoftEdge(0)]
        Default = 0,
        [XmlEnum("cstm")]
        [SoftEdge(0)]
        Custom = 1,
        [XmlEnum("none")]
        [SoftEdge(0)]
        None = 2,
        [XmlEnum("soft1")]
        [SoftEdge(1)]
        Soft1Px = 3,
        [XmlEnum("soft3")]
        [SoftEdge(3)]
        Soft3Px = 4,
        /// <summary>
        /// Size comes from the attribute, not the numeric value: Soft7Px is 5 but measures 7
        /// pixels.
        /// </summary>
        [XmlEnum("soft7")]
        [SoftEdge(7)]
        Soft7Px = 5,
        [XmlEnum("soft13")]
        [SoftEdge(13)]
        Soft13Px = 6,
        [XmlEnum("soft33")]
        [SoftEdge(33)]
        Soft33Px = 7,
        [XmlEnum("soft67")]
        [SoftEdge(67)]
        Soft67Px = 8
    }
}
