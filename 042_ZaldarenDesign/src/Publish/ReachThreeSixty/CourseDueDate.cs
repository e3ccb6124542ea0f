/*
 * Holds a course due date as XML attributes: a due type, a day count and a calendar date.
 */
using System;
using System.Xml.Serialization;
using Zaldaren.Design.ReachThreeSixty;

namespace Zaldaren.Design.Publish.ReachThreeSixty;

public sealed class CourseDueDate
{
    [XmlAttribute("dueType")]
    public CourseDueType DueType { get; set; }

    [XmlAttribute("days")]
    public int Days { get; set; }

    [XmlAttribute("date")]
    public DateTime Date { get; set; }
}
