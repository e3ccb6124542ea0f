/*
 * Event-source activity with stop-error reporting turned on and a finalizer, so an instance nobody
 * disposed still goes through the dispose path once the garbage collector finalizes it.
 */
using System;
using System.Diagnostics.Tracing;

namespace Zaldaren.Diagnostics.Instrumentation {

  internal sealed class TrackedEventSourceActivity<TEventSource> : EventSourceActivity<TEventSource> where TEventSource : EventSource {

    protected override bool ReportActivityStopErrors => true;

    public TrackedEventSourceActivity( string stackTrace, TEventSource eventSource, Action<TEventSource> stopAction, string activityClassName, string activityName ) : base( stackTrace, eventSource, stopAction, activityClassName, activityName ) {
    }

    ~TrackedEventSourceActivity() {
      this.Dispose( false );
    }

  }

}
