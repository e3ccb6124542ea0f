/*
 * Wraps question-control loading and showing in IActivity objects over QuestionControlEventSource.
 */
using System;

namespace Zaldaren.Diagnostics.Instrumentation
{
    public sealed class QuestionControlActivities : Activities<QuestionControlEventSource>
    {
        public QuestionControlActivities(QuestionControlEventSource eventSource)
            : base(eventSource)
        {

        }

        /// <summary>
        /// Packs the arguments into one tuple so the lambdas capture nothing. wasLoadedFunc runs
        /// only inside the stop lambda, so the logged flag reflects the state at that moment, not
        /// at the call to Load.
        /// </summary>
        public IActivity Load<TState>(string interactionName, TState state, Func<TState, bool> wasLoadedFunc)
        {
            return Create(
                (interactionName, state, wasLoadedFunc),
                (eventSource, value) => eventSource.LoadStart(value.interactionName),
                (eventSource, value) => eventSource.LoadStop(value.wasLoadedFunc(value.state))
            );
        }

        public IActivity Show()
        {
            return Create(
                eventSource => eventSource.ShowStart(),
                eventSource => eventSource.ShowStop()
            );
        }
    }
}
