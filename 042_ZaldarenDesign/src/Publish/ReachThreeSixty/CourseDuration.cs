/*
 * Stores a course length as whole hours and minutes in XML attributes, converting to and from
 * TimeSpan.
 */
using System;
using System.Xml.Serialization;

namespace Zaldaren.Design.Publish.ReachThreeSixty;

public sealed class CourseDuration
{
    [XmlAttribute("hours")]
    public int Hours { get; set; }

    [XmlAttribute("minutes")]
    public int Minutes { get; set; }

    public static CourseDuration FromHoursAndMinutes(int hours, int minutes)
        => FromTimeSpan(
            TimeSpan.FromHours(hours)
            .Add(TimeSpan.FromMinutes(minutes))
        );

    public static CourseDuration FromTimeSpan(TimeSpan duration)
    {
        // Flooring TotalHours folds days into hours, so 1 day 2:30 gives 26 hours with Minutes 30;
        // seconds are dropped.
        var hours = (int)Math.Floor(duration.TotalHours);
        var minutes = duration.Minutes;

        // Minimum of 1 minute.
        if (hours == 0 && minutes == 0)
        {
            // A 40-second span arrives as 0:00 and becomes 0:01.
            minutes = 1;
        }

        return new CourseDuration
        {
            Minutes = minutes,
            Hours = hours,
        };
    }

    public TimeSpan ToTimeSpan() => TimeSpan.FromHours(Hours).Add(TimeSpan.FromMinutes(Minutes));
}
