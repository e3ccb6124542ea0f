/*
 * Builds activities for loading and showing a question control. Each method writes its start event
 * right away and passes the matching stop method to Create.
 */
namespace Zaldaren.Diagnostics;

using System;

sealed class QuestionControlActivities : Activities<IQuestionControlEventSource>, IQuestionControlActivities
{
    // constructors
    public QuestionControlActivities(IQuestionControlEventSource eventSource) : base(eventSource)
    {
    }

    // methods
    public IActivity Load(string interactionName, Func<bool> wasLoadedFunc)
    {
        // The interaction name goes only on the start event. wasLoadedFunc supplies a bool, the
        // type that LoadStop takes.
        EventSource.LoadStart(interactionName);
        return Create(ActivityType.QuestionControlLoad, EventSource.LoadStop, wasLoadedFunc);
    }

    public IActivity Show()
    {
        EventSource.ShowStart();
        return Create(ActivityType.QuestionControlShow, EventSource.ShowStop);
    }
}
