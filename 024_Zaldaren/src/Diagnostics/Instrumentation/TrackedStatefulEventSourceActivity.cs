/*
 * Stateful version of the tracked activity: the stop delegate still gets the stored state,
 * stop-error reporting is on, and a finalizer covers undisposed instances.
 */
using System;
using System.Diagnostics.Tracing;

namespace Zaldaren.Diagnostics.Instrumentation {

  internal sealed class TrackedStatefulEventSourceActivity<TEventSource, TState> : StatefulEventSourceActivity<TEventSource, TState> where TEventSource : EventSource {

    protected override bool ReportActivityStopErrors => true;

    public TrackedStatefulEventSourceActivity( string stackTrace, TEventSource eventSource, TState state, Action<TEventSource, TState> stopAction, string activityClassName, string activityName ) : base( stackTrace, eventSource, state, stopAction, activityClassName, activityName ) {
    }

    /// <summary>
    /// False follows the usual dispose pattern, signalling that the call comes from finalization
    /// rather than user code.
    /// </summary>
    ~TrackedStatefulEventSourceActivity() {
      this.Dispose( false );
    }

  }

}
