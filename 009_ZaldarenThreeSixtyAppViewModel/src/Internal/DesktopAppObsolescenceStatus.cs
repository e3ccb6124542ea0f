/*
 * Holds an optional obsolete date and derives each flag from the current UTC time on every read,
 * so one instance turns from deprecated to obsolete over time; a null date makes all flags false.
 */
using System;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class DesktopAppObsolescenceStatus : IDesktopAppObsolescenceStatus
    {
        public static readonly IDesktopAppObsolescenceStatus NotObsolete = new DesktopAppObsolescenceStatus(null);

        private static readonly TimeSpan ObsoleteSoonWindow = TimeSpan.FromDays(30);

        public bool IsDeprecated => ObsoleteDate.HasValue && ObsoleteDate.Value > DateTimeOffset.UtcNow;

        /// <summary>
        /// A date 10 days ahead is deprecated and obsolete-soon; 40 days ahead, only deprecated;
        /// now or past, only obsolete.
        /// </summary>
        public bool IsObsoleteSoon => IsDeprecated && (ObsoleteDate.Value - DateTimeOffset.UtcNow) < ObsoleteSoonWindow;

        public bool IsObsolete => ObsoleteDate.HasValue && ObsoleteDate.Value <= DateTimeOffset.UtcNow;

        public DateTimeOffset? ObsoleteDate { get; }

        public DesktopAppObsolescenceStatus(DateTimeOffset? obsoleteDate)
        {
            ObsoleteDate = obsoleteDate;
        }
    }
}
