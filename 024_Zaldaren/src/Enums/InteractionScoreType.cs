using System;
using System.Xml.Serialization;
using Zaldaren.Attributes;

namespace Zaldaren.Enums
{
    /// <summary>
    /// Score type
    /// </summary>
    /// <remarks>
    /// Underlying enum values obtained from the ElbeLia assembly
    /// </remarks>
    [Flags]
    [LocalizableDescription("ElbeLia.Shapes.InteractionScoreTypeInfo, ElbeLia.Story")]
    public enum InteractionScoreType
    {
        /// <summary>
        /// None
        /// </summary>
        [XmlEnum("none")]
        None = 0x1,

        /// <summary>
        /// By interaction
        /// </summary>
        [XmlEnum("intr")]
        ByInteraction = 0x2,

        /// <summary>
        /// By choice
        /// </summary>
        [XmlEnum("choice")]
        ByChoice = 0x4,
        Fractional = 0x8
    }
}
