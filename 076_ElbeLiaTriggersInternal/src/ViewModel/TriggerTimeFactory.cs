/*
 * Converts between a trigger's stored cue-point and seconds data and the ITriggerTime objects used
 * for editing. Create reads Data.CuePoint and Data.TimeSeconds, Apply writes them back, and
 * Initialize gives a new trigger its default time.
 */
using Zaldaren.Design.Triggers;
using System;
using System.Linq;
using Zaldaren.Timeline;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal static class TriggerTimeFactory
    {
        public static ITriggerTime Create(ITrigger trigger)
        {
            // A null cue here means the stored id matches no cue point on the slide.
            var cue = trigger.Slide.TimelineCuePoints.FirstOrDefault(timelineCuePoint => timelineCuePoint.Id.Equals(trigger.Data.CuePoint));
            // int.MinValue + 1 counts as cue-point mode even with no matching cue, giving time 0
            // and a false third argument.
            if (trigger.Data.CuePoint == int.MinValue + 1 || cue != null)
            {
                return new CuePointTriggerTime(trigger.Data.CuePoint, cue?.Time ?? 0, cue != null);
            }

            return new TimeTriggerTime(trigger.Data.TimeSeconds);
        }

        public static void Initialize(ITrigger trigger)
        {
            // The first cue point wins when any exist; otherwise the trigger starts at time zero.
            trigger.TriggerTime = trigger.Slide.TimelineCuePoints.Any() ? Create(trigger.Slide.TimelineCuePoints.First()) : new TimeTriggerTime(0);
        }

        public static void Apply(TriggerWrapper triggerWrapper, ITriggerTime value)
        {
            switch (value)
            {
                case CuePointTriggerTime cue:
                    triggerWrapper.Data.CuePoint = cue.CuePointId;
                    // Seconds are the cue's Time divided by 1000, for example 3000 becomes 3; an
                    // unknown id stores -1.
                    triggerWrapper.Data.TimeSeconds = triggerWrapper.Slide.TimelineCuePoints.FirstOrDefault(timelineCuePoint => timelineCuePoint.Id.Equals(triggerWrapper.Data.CuePoint))?.Time / 1000 ?? -1;
                    break;
                case TimeTriggerTime time:
                    // int.MinValue marks plain-time mode, and Create reads it back as a
                    // TimeTriggerTime unless a cue point carries that id.
                    triggerWrapper.Data.CuePoint = int.MinValue;
                    triggerWrapper.Data.TimeSeconds = time.TimeSeconds;
                    break;
            }
        }

        public static ITriggerTime Create(ITimelineCuePoint timelineCuePoint)
        {
            // A null cue point gives the shared CuePointTriggerTime.Unassigned instead of a new
            // object.
            return timelineCuePoint != null ? new CuePointTriggerTime(timelineCuePoint.Id, timelineCuePoint.Time, true) : CuePointTriggerTime.Unassigned;
        }

        public static ITriggerTime CreateTime(double value) => new TimeTriggerTime(value);
    }
}
