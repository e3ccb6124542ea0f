/*
 * When leaving a quiz is allowed; XmlEnum maps the members to any and quiz.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace ElbeLia;

public enum QuizLeaveOptions
{
    [XmlEnum("any")] [Description("At any time")]
    AtAnyTime,
    [XmlEnum("quiz")] [Description("After user has completed quiz")]
    AfterQuizCompletion
}
