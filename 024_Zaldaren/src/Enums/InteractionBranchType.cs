using System;
using System.Xml.Serialization;
using Zaldaren.Attributes;

namespace Zaldaren.Enums
{
    /// <summary>
    /// The type of configuration for a branching scenario in an interactive quiz.
    /// </summary>
    /// <remarks>
    /// Underlying enum values obtained from the ElbeLia assembly
    /// </remarks>
    [Flags]
    [LocalizableDescription("ElbeLia.Shapes.InteractionBranchTypeInfo, ElbeLia.Story")]
    public enum InteractionBranchType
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
        /// By Choice
        /// </summary>
        [XmlEnum("choice")]
        ByChoice = 0x4
    }
}
