/*
 * Returns the timeline service held on ProjectFile, reading it again on each property access.
 */
using Zaldaren.Design;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;

namespace ElbeLia
{
    public sealed class CommandLineTimelineServiceProvider : ITimelineServiceProvider
    {
        public ITimelineService TimelineService { get { return ProjectFile.TimelineService; } }
    }
}
