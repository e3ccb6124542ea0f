/*
 * When slides may be viewed relative to a quiz; XmlEnum sets the serialized names any, attemp and
 * pass.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace ElbeLia;

public enum ViewSlidesAfterQuizOptions
{
    [XmlEnum("any")] [Description("At any time")]
    AtAnyTime,

    [XmlEnum("attemp")] [Description("After attempting quiz")]
    AfterAttemptingQuiz,

    [XmlEnum("pass")] [Description("After passing quiz")]
    AfterPassingQuiz
}
