/*
 * Unit for the cue point id of a seek action. Setting the id also recomputes the stored seek time
 * from that cue point.
 */
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits
{
    internal sealed class SeekCuePointUnitFactory : TriggerUnitFactory<int>
    {
        protected override bool IsEventUnit => false;

        public SeekCuePointUnitFactory(TriggerUnit<int>.Factory factory) : base(factory)
        {
        }

        protected override int Getter(ITrigger trigger) => trigger.SeekTimelineData.CuePoint;

        protected override void Setter(int value, ITrigger trigger)
        {
            trigger.SeekTimelineData.CuePoint = value;

            // The cue point's millisecond Time is converted to seconds, so 2500 becomes 2.5. When
            // no cue point is found, -2147483646.0 is stored, and SeekTimeTypeUnitFactory's Time
            // setter replaces that value with 0.0.
            trigger.SeekTimelineData.TimeSeconds = SeekTimelineHelper.TryGetCuePoint(trigger, out var cuePoint)
                ? cuePoint != null ? cuePoint.Time / 1000.0D : -2147483646.0
                : -2147483646.0;
        }
    }
}
