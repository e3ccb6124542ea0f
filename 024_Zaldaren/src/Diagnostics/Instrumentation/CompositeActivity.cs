/*
 * Treats several activities as one: Dispose, DeferStop and StackTrace each walk the inner sequence
 * in order and skip null entries. The nested deferral then stops each inner deferral in that same
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Diagnostics.Instrumentation
{
    public sealed class CompositeActivity : IActivity
    {
        /// <summary>
        /// Enumerated anew by every call, so a lazy sequence is re-evaluated each time.
        /// </summary>
        private readonly IEnumerable<IActivity> activities;

        public CompositeActivity(IEnumerable<IActivity> activities)
        {
            this.activities = activities;
        }

        public void Dispose()
        {
            foreach (var activity in activities)
            {
                activity?.Dispose();
            }
        }

        public IActivityStopDeferral DeferStop()
        {
            // Materialized here so each inner DeferStop runs once, when the composite deferral
            // is created.
            return new CompositeActivityStopDeferral(activities.Select(a => a?.DeferStop()).ToList());
        }

        /// <summary>
        /// Joins the non-blank inner traces with newlines, so traces "A" and "B" give "A", a
        /// newline, then "B". DefaultIfEmpty supplies one null when none qualify, so Aggregate
        /// returns null instead of throwing on an empty sequence.
        /// </summary>
        public string StackTrace => activities
            .Where(a => a != null && !string.IsNullOrWhiteSpace(a.StackTrace))
            .Select(activity => activity.StackTrace)
            .DefaultIfEmpty()
            .Aggregate((first, second) => first + Environment.NewLine + second);

        private sealed class CompositeActivityStopDeferral : IActivityStopDeferral
        {
            private readonly IEnumerable<IActivityStopDeferral> activityStopDeferrals;

            public CompositeActivityStopDeferral(IEnumerable<IActivityStopDeferral> activityStopDeferrals)
            {
                this.activityStopDeferrals = activityStopDeferrals;
            }

            public void Stop()
            {
                foreach (var activityStopDeferral in activityStopDeferrals)
                {
                    activityStopDeferral?.Stop();
                }
            }
        }
    }
}
