/*
 * Ends an activity by passing the event source and a state value, both given at construction, to a
 * caller-supplied stop delegate, so stopping can use data captured when the activity began.
 */
using System;
using System.Diagnostics.Tracing;

namespace Zaldaren.Diagnostics.Instrumentation {

  internal class StatefulEventSourceActivity<TEventSource, TState> : Activity where TEventSource : EventSource {

    private readonly TEventSource eventSource;
    private readonly TState state;
    private readonly Action<TEventSource, TState> stopAction;

    public StatefulEventSourceActivity( string stackTrace, TEventSource eventSource, TState state, Action<TEventSource, TState> stopAction, string activityClassName, string activityName ) : base( stackTrace, activityClassName, activityName ) {
      this.eventSource = eventSource;
      this.state = state;
      this.stopAction = stopAction;
    }

    /// <summary>
    /// The same stored event source and state reach the delegate each time a stop runs.
    /// </summary>
    protected override void InvokeStop() {
      stopAction( eventSource, state );
    }

  }

}
