/*
 * Flag values are None 1, ByInteraction 2 and ByChoice 4; a combined value of 6 means
 * ByInteraction and ByChoice together.
 */
using System.Xml.Serialization;

using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums
{
    [System.Flags]
    [LocalizableDescription("ElbeLia.Shapes.InteractionFeedbackTypeInfo, ElbeLia.Story")]
    public enum InteractionFeedbackType
    {
        [XmlEnum("none")]
        None = 1,
        [XmlEnum("intr")]
        ByInteraction = 2,
        [XmlEnum("choice")]
        ByChoice = 4
    }
}
