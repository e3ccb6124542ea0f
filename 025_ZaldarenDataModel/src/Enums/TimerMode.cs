/*
 * Lists when a timer starts, with XML tokens; StartOnFirstInteraction is 0.
 */
using System.Xml.Serialization;


namespace Zaldaren.DataModel.Enums
{
    public enum TimerMode
    {
        [XmlEnum("intr")]
        StartOnFirstInteraction,
        [XmlEnum("course")]
        StartOnCourseStart
    }

}
