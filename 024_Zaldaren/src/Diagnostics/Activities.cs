/*
 * Base for activity factories tied to an event source. Each Create overload wraps a stop callback
 * in an invoker and returns a new Activity. The generic overloads also pass a function that
 * supplies the callback's arguments. The activity runs that callback when it is disposed, or later
 * through a stop deferral. A stack trace is captured at creation only when a subclass overrides
 * LogStackStrace to return true.
 */
using System;
using Zaldaren.Configuration;

namespace Zaldaren.Diagnostics
{
    public abstract class Activities<TEventSource> 
        where TEventSource : IEventSource
    {
        private static string StackTrace => Environment.StackTrace;

        protected TEventSource EventSource { get; }

        protected virtual bool LogStackStrace => false;

        /// <summary>
        /// Null when stack logging is off. Each Create reads it, so the trace records where the
        /// activity was started.
        /// </summary>
        private string StackTraceInternal => this.LogStackStrace ? StackTrace : null;

        protected Activities(TEventSource eventSource)
        {
            this.EventSource = eventSource;
        }

        protected IActivity Create(ActivityType activityType, Action stopAction)
        {
            return new Activity(activityType, this.StackTraceInternal, new DynamicArgsActionInvoker(stopAction));
        }

        /// <summary>
        /// argFunc is handed to the invoker and is not called here, so the stop arguments are not
        /// computed at creation.
        /// </summary>
        protected IActivity Create<T>(ActivityType activityType, Action<T> stopAction, Func<T> argFunc)
        {
            return new Activity(activityType, this.StackTraceInternal, new DynamicArgsActionInvoker<T>(stopAction, argFunc));
        }

        protected IActivity Create<T1,T2>(ActivityType activityType, Action<T1,T2> stopAction, Func<(T1,T2)> argsFunc)
        {
            return new Activity(activityType, this.StackTraceInternal, new DynamicArgsActionInvoker<T1,T2>(stopAction, argsFunc));
        }

        protected IActivity Create<T1, T2, T3>(ActivityType activityType, Action<T1, T2,T3> stopAction, Func<(T1, T2,T3)> argsFunc)
        {
            return new Activity(activityType, this.StackTraceInternal, new DynamicArgsActionInvoker<T1, T2,T3>(stopAction, argsFunc));
        }

        protected IActivity Create<T1, T2, T3, T4>(ActivityType activityType, Action<T1, T2, T3, T4> stopAction, Func<(T1, T2, T3, T4)> argsFunc)
        {
            return new Activity(activityType, this.StackTraceInternal, new DynamicArgsActionInvoker<T1, T2, T3, T4>(stopAction, argsFunc));
        }
    }
}
