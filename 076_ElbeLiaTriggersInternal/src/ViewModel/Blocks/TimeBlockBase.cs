/*
 * Base for blocks that edit a time stored in seconds, but shown and edited as either its
 * whole-minute part or its seconds part. Getter helpers split the stored seconds into the unit's
 * part, and GetSetterValue merges an edited part back with the other part of the current time.
 * Maximums and results are bounded by the project timeline's duration.
 */
#region

using System;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Properties_PanelResources=ElbeLia.Triggers.Properties.PanelResources;

#endregion

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks
{
    internal abstract class TimeBlockBase : EditableBlock, ITimeUnitBlock
    {
        #region Properties
        /// <summary>
        /// Minutes are edited as whole numbers, while seconds show two decimals and step by a
        /// quarter second.
        /// </summary>
        public int DecimalPlaces => this.TimeUnit == TimeUnit.Min ? 0 : 2;
        public double Increment => this.TimeUnit == TimeUnit.Min ? 1 : 1 / 4d;
        public TimeUnit TimeUnit { get; }

        /// <summary>
        /// Falls back to int.MaxValue milliseconds when the timeline service or its time manager is
        /// unavailable, which leaves the limits effectively open.
        /// </summary>
        private static double TimelineDurationMs
        {
            get
            {
                var durationMs = ProjectFile.TimelineService?.TimeManager?.TotalDuration;
                return durationMs ?? int.MaxValue;
            }
        }
        #endregion

        #region Constructors
        protected TimeBlockBase(ITrigger trigger, TimeUnit timeUnit) : base(trigger)
        {
            TimeUnit = timeUnit;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Floors the total minutes: 150 s gives 2.5 minutes, which becomes 2.
        /// </summary>
        internal static double GetMinutes(TimeSpan timeSpan)
        {
            return Math.Floor(timeSpan.TotalMinutes);
        }

        /// <summary>
        /// Returns only the seconds within the current minute: 150.5 s is 2:30.500, which gives 30
        /// + 0.5 = 30.5.
        /// </summary>
        internal static double GetSeconds(double timeSeconds)
        {
            var timeSpan = TimeSpan.FromSeconds(timeSeconds);
            return timeSpan.Seconds + timeSpan.Milliseconds / 1000f;
        }

        internal static double GetMaximum(double currentTimeSeconds, TimeUnit timeUnit)
        {
            var durationSpans = TimeSpan.FromMilliseconds(TimelineDurationMs);
            // Then trigger time is minutes, the maximum value is even
            // Otherwise it is relative to the current time, since seek jump will not execute
            // past the end of the project

            switch(timeUnit)
            {
                case TimeUnit.Min:
                    return GetMinutes(durationSpans);

                case TimeUnit.Sec:
                    // For example, with a duration of 300 s and a current time of 130 s, the whole
                    // minutes are 2, so the maximum is 300 − 120 = 180 s.
                    return (durationSpans - TimeSpan.FromMinutes(GetMinutes(TimeSpan.FromSeconds(currentTimeSeconds)))).TotalSeconds;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Formats the same part that GetValue returns through the unit's resource string; any unit
        /// other than minutes or seconds throws.
        /// </summary>
        protected string GetDisplayText(double timeSeconds)
        {
            switch(this.TimeUnit)
            {
                case TimeUnit.Min:
                    return string.Format(Properties_PanelResources.TimeMinutesDisplayText,
                        GetMinutes(TimeSpan.FromSeconds(timeSeconds)));

                case TimeUnit.Sec:
                    return string.Format(Properties_PanelResources.TimeSecondsDisplayText, GetSeconds(timeSeconds));

                default:
                    throw new Exception(GetExceptionMessage());
            }
        }

        protected double GetMaximum(double currentTimeSeconds)
        {
            return GetMaximum(currentTimeSeconds, TimeUnit);
        }

        /// <summary>
        /// Extracts the part being edited: whole minutes for Min, or seconds plus fraction within
        /// the minute for Sec.
        /// </summary>
        protected double GetValue(double timeSeconds)
        {
            switch(this.TimeUnit)
            {
                case TimeUnit.Min:
                    return GetMinutes(TimeSpan.FromSeconds(timeSeconds));

                case TimeUnit.Sec:
                    return GetSeconds(timeSeconds);

                default:
                    throw new Exception(GetExceptionMessage());
            }
        }

        /// <summary>
        /// Rebuilds the full time from the edited part and the untouched part of the current time,
        /// then caps it at the timeline duration in seconds.
        /// </summary>
        protected double GetSetterValue(double newValue, double currentTimeSeconds)
        {
            // New timespan is currentTime minutes + NewValue
            var currentTimeSpan = TimeSpan.FromSeconds(currentTimeSeconds);
            double totalSeconds;
            switch(this.TimeUnit)
            {
                case TimeUnit.Min:
                    // Minutes mode keeps the current seconds and milliseconds. For example,
                    // current 130.5 with new value 4 gives 240 + 10 + 0.5 = 250.5 s.
                    totalSeconds =
                        (TimeSpan.FromMinutes(newValue) +
                         TimeSpan.FromSeconds(currentTimeSpan.Seconds) +
                         TimeSpan.FromMilliseconds(currentTimeSpan.Milliseconds)).TotalSeconds;
                    break;

                case TimeUnit.Sec:
                    // Seconds mode keeps the current whole minutes. For example, current 130.5
                    // with new value 45.25 gives 120 + 45.25 = 165.25 s.
                    totalSeconds =
                        (TimeSpan.FromMinutes(GetMinutes(currentTimeSpan)) +
                         TimeSpan.FromSeconds(newValue)).TotalSeconds;
                    break;

                default:
                    throw new Exception(GetExceptionMessage());
            }

            return Math.Min(totalSeconds, (TimelineDurationMs/1000d));
        }

        /// <summary>
        /// The message names both the time unit and the trigger's seek time type.
        /// </summary>
        private string GetExceptionMessage()
        {
            return $"TimeUnit {this.TimeUnit} with SeekTimeType {SeekTimelineHelper.GetTimeType(Trigger)}.";
        }
        #endregion
    }
}
