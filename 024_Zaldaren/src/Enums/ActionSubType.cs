/*
 * Action target kinds, each with a short XML name except the last four, which XmlSerializer writes
 * under their member names.
 */
using System.Xml.Serialization;

namespace Zaldaren.Enums
{
    public enum ActionSubType
    {
        [XmlEnum("me")]
        Me,
        [XmlEnum("spec")]
        Specific,
        [XmlEnum("next")]
        JumpToNext,
        [XmlEnum("prev")]
        JumpToPrevious,
        [XmlEnum("repeat")]
        Repeat,
        [XmlEnum("audio")]
        MediaSound,
        [XmlEnum("video")]
        MediaVideo,
        [XmlEnum("current")]
        CurrentSlide,
        NextSlideHidden,
        Complete,
        ExitModule,
        JumpToScene
    }
}
