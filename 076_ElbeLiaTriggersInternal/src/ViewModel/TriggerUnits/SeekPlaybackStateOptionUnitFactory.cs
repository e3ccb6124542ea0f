/*
 * Event unit that reads and writes the seek data's ModifyPlaybackState flag directly.
 */
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits
{
    internal sealed class SeekPlaybackStateOptionUnitFactory : TriggerUnitFactory<bool>
    {
        protected override bool IsEventUnit => true;

        public SeekPlaybackStateOptionUnitFactory(TriggerUnit<bool>.Factory factory) : base(factory)
        {
        }

        protected override bool Getter(ITrigger trigger) => trigger.SeekTimelineData.ModifyPlaybackState;

        protected override void Setter(bool value, ITrigger trigger) => trigger.SeekTimelineData.ModifyPlaybackState = value;
    }
}
