/*
 * Holds one static timeline service provider for the whole process and reads the timeline service
 * through it. The provider must be assigned before TimelineService is read, because reading it
 * with no provider set throws instead of returning null.
 */
using System;
using Zaldaren.Timeline.Interfaces.Model;

namespace Zaldaren.Timeline.Model;

public static class TimelineContext
{
    /// <summary>
    /// Timeline service provider
    /// </summary>
    public static ITimelineServiceProvider? TimelineServiceProvider { get; set; }

    public static ITimelineService? TimelineService
    {
        get
        {
            if (TimelineServiceProvider is null)
            {
                throw new ArgumentException("TimelineContext.TimelineServiceProvider can not be null.");
            }

            return TimelineServiceProvider.TimelineService;
        }
    }

}
