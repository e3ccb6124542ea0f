using Zaldaren.Attributes;
using System.Xml.Serialization;

namespace Zaldaren.Enums
{
    /// <summary>
    /// Defines the built-in soft edge effect sizes that can be applied to PowerPoint pictures and media.
    /// </summary>
    [LocalizableDescription(typeof(SoftEdgeTypeInfo))]
    public enum SoftEdgeType
    {
        /// <summary>
        /// Uses the application's default soft edge behavior.
        /// </summary>
        [XmlEnum("def")]
        [SoftEdge(0f)]
        Default = 0,

        /// <summary>
        /// Uses a custom soft edge configuration.
        /// </summary>
        [XmlEnum("cstm")]
        [SoftEdge(0f)]
        Custom = 1,

        /// <summary>
        /// Applies no soft edge effect.
        /// </summary>
        [XmlEnum("none")]
        [SoftEdge(0f)]
        None = 2,

        /// <summary>
        /// Applies a 1-point soft edge effect.
        /// </summary>
        [XmlEnum("soft1")]
        [SoftEdge(1f)]
        Soft1Px = 3,

        /// <summary>
        /// Applies a 3-point soft edge effect.
        /// </summary>
        [XmlEnum("soft3")]
        [SoftEdge(3f)]
        Soft3Px = 4,

        /// <summary>
        /// Applies a 7-point soft edge effect.
        /// </summary>
        [XmlEnum("soft7")]
        [SoftEdge(7f)]
        Soft7Px = 5,

        /// <summary>
        /// Applies a 13-point soft edge effect.
        /// </summary>
        [XmlEnum("soft13")]
        [SoftEdge(13f)]
        Soft13Px = 6,

        /// <summary>
        /// Applies a 33-point soft edge effect.
        /// </summary>
        [XmlEnum("soft33")]
        [SoftEdge(33f)]
        Soft33Px = 7,

        /// <summary>
        /// Applies a 67-point soft edge effect.
        /// </summary>
        [XmlEnum("soft67")]
        [SoftEdge(67f)]
        Soft67Px = 8
    }
}
