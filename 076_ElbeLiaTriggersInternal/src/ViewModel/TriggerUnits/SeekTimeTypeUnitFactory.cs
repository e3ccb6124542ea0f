/*
 * Switches the seek target between cue point, fixed time, relative offset, start of timeline and
 * end of timeline. The getter takes the current type from SeekTimelineHelper. The setter first
 * resets the shared fields, then runs one local routine for the chosen type, and throws
 * ArgumentOutOfRangeException for any other enum value.
 */
using System;
using System.Linq;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits
{
    internal sealed class SeekTimeTypeUnitFactory : TriggerUnitFactory<SeekTimeType>
    {
        protected override bool IsEventUnit => false;

        public SeekTimeTypeUnitFactory(TriggerUnit<SeekTimeType>.Factory factory) : base(factory)
        {
        }

        protected override SeekTimeType Getter(ITrigger trigger) => SeekTimelineHelper.GetTimeType(trigger);

        protected override void Setter(SeekTimeType value, ITrigger trigger)
        {
            // Start and end are stored as negative and positive infinity in RelativeTime, while
            // UseRelativeTime stays false after the reset.
            void SetEndOfTimeline() => trigger.SeekTimelineData.RelativeTime = Double.PositiveInfinity;

            void SetStartOfTimeline() => trigger.SeekTimelineData.RelativeTime = Double.NegativeInfinity;

            void SetRelative()
            {
                // After the reset, RelativeTime is always NaN at this point, so relative mode
                // always starts from an offset of 0.0.
                if (Double.IsNaN(trigger.SeekTimelineData.RelativeTime) || Double.IsInfinity(trigger.SeekTimelineData.RelativeTime))
                {
                    trigger.SeekTimelineData.RelativeTime = 0.0;
                }

                trigger.SeekTimelineData.UseRelativeTime = true;
            }

            void SetCuepoint()
            {
                // Uses the first cue point of the target slide, or of the trigger's own slide when
                // no target resolves. A cue at 1500 ms gives 1.5 seconds. With no cue points, the
                // id becomes -2147483647 and the time becomes -2147483646.0.
                var cuepoint = (SeekTimelineHelper.GetTargetSlide(trigger) ?? trigger.Slide).TimelineCuePoints.FirstOrDefault();
                trigger.SeekTimelineData.CuePoint = cuepoint?.Id ?? -2147483647;
                trigger.SeekTimelineData.TimeSeconds = cuepoint != null ? TimeSpan.FromMilliseconds(cuepoint.Time).TotalSeconds : -2147483646.0;    
            }

            void SetTime()
            {
                // Clears the cue id. Any existing time is kept unless it holds the no-cue-point
                // constant, which becomes 0.0.
                trigger.SeekTimelineData.CuePoint = -2147483647;

                if (trigger.SeekTimelineData.TimeSeconds == -2147483646.0)
                {
                    trigger.SeekTimelineData.TimeSeconds = 0.0;
                }
            }

            // This reset runs before every branch. Without it, flags from the previous type could
            // remain, such as relative mode staying on after switching to Cuepoint.
            trigger.SeekTimelineData.UseVariableReference = false;
            trigger.SeekTimelineData.UseRelativeTime = false;
            trigger.SeekTimelineData.RelativeTime = Double.NaN;

            switch (value)
            {
                case SeekTimeType.Cuepoint:
                    SetCuepoint();
                    break;
                case SeekTimeType.Time:
                    SetTime();
                    break;
                case SeekTimeType.Relative:
                    SetRelative();
                    break;
                case SeekTimeType.StartOfTimeline:
                    SetStartOfTimeline();
                    break;
                case SeekTimeType.EndOfTimeline:
                    SetEndOfTimeline();
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(value), value, null);
            }
        }
    }
}
