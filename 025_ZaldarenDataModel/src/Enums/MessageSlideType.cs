/*
 * Message slide kinds with lower-case member names, valued 0 to 5; none is 0, and correct is
 * stored as "corr", unlike FeedbackSlideType's "cor".
 */
using System.Xml.Serialization;

using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums
{
    [LocalizableDescription("ElbeLia.MessageSlideTypeInfo, ElbeLia")]
    public enum MessageSlideType
    {
        [XmlEnum("none")]
        none = 0,
        [XmlEnum("corr")]
        correct = 1,
        [XmlEnum("inc")]
        incorrect = 2,
        [XmlEnum("max")]
        maxattempts = 3,
        [XmlEnum("invalid")]
        invalid = 4,
        [XmlEnum("rslts")]
        results = 5
    }
}
