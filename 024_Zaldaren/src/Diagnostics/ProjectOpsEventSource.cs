/*
 * Declares an EventTracing source with three start/stop pairs, for creating a project, opening a
 * project and saving a project to file, so each operation can be bracketed in a trace. None of the
 * events carries a payload.
 */
namespace Zaldaren.Diagnostics;

using System.Diagnostics.Tracing;

[EventSource(Name = "Zaldaren-360-ProjectOps")]
sealed class ProjectOpsEventSource : EventSource, IProjectOpsEventSource
{
    /// <summary>
    /// Each id constant feeds both the Event attribute and WriteEvent. EventSource requires these
    /// two to match, and the ids here run 1 to 6 without gaps.
    /// </summary>
    const int NewProjectStartId = 1;
    [Event(NewProjectStartId, Level = EventLevel.Informational)]
    public void NewProjectStart()
    {
        WriteEvent(NewProjectStartId);
    }

    const int NewProjectStopId = 2;
    [Event(NewProjectStopId, Level = EventLevel.Informational)]
    public void NewProjectStop()
    {
        WriteEvent(NewProjectStopId);
    }

    const int OpenProjectStartId = 3;
    [Event(OpenProjectStartId, Level = EventLevel.Informational)]
    public void OpenProjectStart()
    {
        WriteEvent(OpenProjectStartId);
    }

    const int OpenProjectStopId = 4;
    [Event(OpenProjectStopId, Level = EventLevel.Informational)]
    public void OpenProjectStop()
    {
        WriteEvent(OpenProjectStopId);
    }

    const int SaveProjectToFileStartId = 5;
    [Event(SaveProjectToFileStartId, Level = EventLevel.Informational)]
    public void SaveProjectToFileStart()
    {
        WriteEvent(SaveProjectToFileStartId);
    }

    const int SaveProjectToFileStopId = 6;
    [Event(SaveProjectToFileStopId, Level = EventLevel.Informational)]
    public void SaveProjectToFileStop()
    {
        WriteEvent(SaveProjectToFileStopId);
    }
}
