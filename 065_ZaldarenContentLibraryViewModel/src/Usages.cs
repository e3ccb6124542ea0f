/*
 * Records item use through a persistence store and reports last-use times. Use lets the store
 * record the use, then sends the analytics event that the returned usage carries.
 */
using System;
using System.Linq;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel
{
    public class Usages<TItem, TUsage> : IUsages<TItem>
        where TUsage : IUsage, IEquatable<TItem>
    {
        private readonly IUsagePersistence<TItem, TUsage> usagePersistence;
        private readonly ILegacyAnalytics analytics;

        protected IUsagePersistence<TItem, TUsage> UsagePersistence
        {
            get { return usagePersistence; }
        }

        public Usages(IUsagePersistence<TItem, TUsage> usagePersistence, ILegacyAnalytics analytics)
        {
            this.usagePersistence = usagePersistence;
            this.analytics = analytics;
        }

        public void Use(TItem value)
        {
            var usage = usagePersistence.Use(value);
            analytics.Track(usage.AnalyticsEvent, usage.AnalyticsProperties);
        }

        public DateTimeOffset GetLastUsed(TItem value)
        {
            // Searches the stored usages in order. An item never used gets
            // DateTimeOffset.MinValue, which sorts before any real time.
            var usage = usagePersistence.FirstOrDefault(candidate => candidate.Equals(value));
            return usage?.LastUsed ?? DateTimeOffset.MinValue;
        }
    }
}
