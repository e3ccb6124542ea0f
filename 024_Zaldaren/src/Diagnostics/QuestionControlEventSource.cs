/*
 * Event source with two start/stop pairs for question controls: load, ids 1 and 2, and show, ids 3
 * and 4.
 */
namespace Zaldaren.Diagnostics;

using System.Diagnostics.Tracing;

[EventSource(Name = "Zaldaren-360-QuestionControl")]
sealed class QuestionControlEventSource : EventSource, IQuestionControlEventSource
{
    #region Load

    const int QuestionControlLoadStartId = 1;
    [Event(QuestionControlLoadStartId, Level = EventLevel.Informational)]
    public void LoadStart(string interactionName)
    {
        // The start event carries the interaction name as its string payload.
        WriteEvent(QuestionControlLoadStartId, interactionName);
    }

    const int QuestionControlLoadStopId = 2;
    [Event(QuestionControlLoadStopId, Level = EventLevel.Informational)]
    public void LoadStop(bool wasLoaded)
    {
        // The stop event carries the wasLoaded flag as a bool payload, so load start and stop have
        // different payloads.
        WriteEvent(QuestionControlLoadStopId, wasLoaded);
    }

    #endregion

    #region Show

    const int QuestionControlShowStartId = 3;
    [Event(QuestionControlShowStartId, Level = EventLevel.Informational)]
    public void ShowStart()
    {
        // The show start and stop events carry no payload.
        WriteEvent(QuestionControlShowStartId);
    }

    const int QuestionControlShowStopId = 4;
    [Event(QuestionControlShowStopId, Level = EventLevel.Informational)]
    public void ShowStop()
    {
        WriteEvent(QuestionControlShowStopId);
    }

    #endregion
}
