/*
 * Event unit that reads and writes the playback state in the trigger's seek timeline data, with no
 * other logic.
 */
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits
{
    internal sealed class SeekPlaybackStateUnitFactory : TriggerUnitFactory<SeekPlaybackState>
    {
        protected override bool IsEventUnit => true;

        public SeekPlaybackStateUnitFactory(TriggerUnit<SeekPlaybackState>.Factory factory) : base(factory)
        {
        }

        protected override SeekPlaybackState Getter(ITrigger trigger) => trigger.SeekTimelineData.PlaybackState;

        protected override void Setter(SeekPlaybackState value, ITrigger trigger) => trigger.SeekTimelineData.PlaybackState = value;
    }
}
