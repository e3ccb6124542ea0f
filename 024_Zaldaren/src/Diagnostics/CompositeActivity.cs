using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Diagnostics
{
    /// <summary>
    /// Treats several activities as one, so a single using block ends them all.
    /// </summary>
    public sealed class CompositeActivity : IActivity
    {
        /// <summary>
        /// The sequence is stored as given, not copied; a lazy query is re-run by each of
        /// StackTrace, Dispose and DeferStop.
        /// </summary>
        private readonly IEnumerable<IActivity> activities;

        public string StackTrace
        {
            get
            {
                // Returns an empty string when no activity has a non-blank stack trace, including an
                // empty list; otherwise traces are joined one per line.
                return activities
                    .Where(a => a != null && !string.IsNullOrWhiteSpace(a.StackTrace))
                    .Select(activity => activity.StackTrace)
                    .DefaultIfEmpty(string.Empty)
                    .Aggregate((first, second) => first + Environment.NewLine + second);
            }
        }

        public CompositeActivity(IEnumerable<IActivity> activities)
        {
            this.activities = activities;
        }

        public void Dispose()
        {
            // Null entries are skipped; an exception from one Dispose stops the rest from being
            // disposed.
            foreach (var activity in activities)
                activity?.Dispose();
        }

        public IActivityStopDeferral DeferStop()
        {
            // The children's deferrals are taken now, once, and reused by every Stop call.
            return new CompositeActivityStopDeferral(activities.Select(a => a?.DeferStop()).ToList());
        }

        private sealed class CompositeActivityStopDeferral : IActivityStopDeferral
        {
            private readonly IEnumerable<IActivityStopDeferral> activityStopDeferrals;

            public CompositeActivityStopDeferral(IEnumerable<IActivityStopDeferral> activityStopDeferrals)
            {
                this.activityStopDeferrals = activityStopDeferrals;
            }

            public void Stop()
            {
                // Null deferrals are skipped, matching Dispose.
                foreach (var activityStopDeferral in activityStopDeferrals)
                    activityStopDeferral?.Stop();
            }
        }
    }
}
