/*
 * Base for usage records. A new record starts with a count of 1 and the current UTC time, and Use
 * adds one to the count and refreshes the time.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using ThreeSixty.Model;

    public abstract class Usage : IUsage
    {
        /// <summary>
        /// Rebuilt as UTC from the stored ticks; it is excluded from XML so that only LastUsedTicks
        /// is written.
        /// </summary>
        [XmlIgnore]
        public DateTimeOffset LastUsed => new DateTimeOffset(LastUsedTicks, TimeSpan.Zero);

        /// <summary>
        /// Ticks of a UTC time, taken from DateTimeOffset.UtcNow.Ticks.
        /// </summary>
        public long LastUsedTicks { get; set; }

        public int Count { get; set; }

        public abstract string AnalyticsEvent { get; }

        public abstract IDictionary<string, object> AnalyticsProperties { get; }

        protected Usage()
        {
            LastUsedTicks = DateTimeOffset.UtcNow.Ticks;
            Count = 1;
        }

        public void Use()
        {
            ++Count;
            LastUsedTicks = DateTimeOffset.UtcNow.Ticks;
        }
    }
}
