/*
 * Trigger time in seconds with a sentinel Unassigned instance; equality and hashing use only
 * TimeSeconds.
 */
using System;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal sealed class TimeTriggerTime : ITriggerTime, IEquatable<ITriggerTime>
    {
        /// <summary>
        /// Any instance built with this exact value reports IsAssigned false and equals Unassigned.
        /// </summary>
        public static readonly ITriggerTime Unassigned = new TimeTriggerTime(-2147483646d);

        public TimeTriggerTime(double timeSeconds)
        {
            TimeSeconds = timeSeconds;
            // Exact double comparison, so a value merely close to the sentinel still counts as
            // assigned.
            IsAssigned = !(TimeSeconds == -2147483646d);
        }

        public bool IsAssigned { get; }

        public double TimeSeconds { get; }

        public bool Equals(ITriggerTime other)
        {
            // Another ITriggerTime implementation never equals this one, even with the same
            // seconds.
            return other is TimeTriggerTime time && Equals(time);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return obj is TimeTriggerTime time && Equals(time);
        }

        public override int GetHashCode()
        {
            return TimeSeconds.GetHashCode();
        }

        private bool Equals(TimeTriggerTime other)
        {
            // double.Equals treats NaN as equal to NaN, which keeps it consistent with
            // GetHashCode.
            return TimeSeconds.Equals(other.TimeSeconds);
        }
    }
}
