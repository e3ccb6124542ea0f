using System;
using System.Xml.Serialization;
using Zaldaren.Attributes;

namespace Zaldaren.Enums
{
    /// <summary>
    /// The feedback setting for an interactive quiz.
    /// </summary>
    /// <remarks>
    /// Underlying enum values obtained from the ElbeLia assembly
    /// </remarks>
    [Flags]
    [LocalizableDescription("ElbeLia.Shapes.InteractionFeedbackTypeInfo, ElbeLia.Story")]
    public enum InteractionFeedbackType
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
        PerChoiceFeedback_ExceptCorrect = 0x8
    }
}
