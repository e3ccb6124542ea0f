/*
 * Unit for the seek target slide. The getter delegates to SeekTimelineHelper.GetTargetSlide. The
 * setter stores the slide's GUID, and null clears it.
 */
using System;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits
{
    internal sealed class SeekTargetUnitFactory : TriggerUnitFactory<ISlide>
    {
        protected override bool IsEventUnit => false;

        public SeekTargetUnitFactory(TriggerUnit<ISlide>.Factory factory) : base(factory)
        {
        }

        protected override ISlide Getter(ITrigger trigger) => SeekTimelineHelper.GetTargetSlide(trigger);

        protected override void Setter(ISlide value, ITrigger trigger) => trigger.SeekTimelineData.Target = value != null ? value.Guid : Guid.Empty;
    }
}
