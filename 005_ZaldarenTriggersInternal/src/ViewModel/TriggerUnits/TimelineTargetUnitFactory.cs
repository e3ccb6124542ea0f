/*
 * Reads and writes which slide timeline a pause or resume action targets, storing the choice as a
 * guid in the field for that action and marking whether it is the trigger's own slide.
 */
using System;
using System.Linq;
using Zaldaren.Design.Triggers;
using Action = Zaldaren.Design.Triggers.Action;

namespace Zaldaren.Triggers.Internal.ViewModel.TriggerUnits
{
    internal sealed class TimelineTargetUnitFactory : TriggerUnitFactory<ISlide>
    {
        protected override Grouping Grouping => Grouping.TargetObjectAction;

        public TimelineTargetUnitFactory(ITriggerUnitRulesService triggerUnitRulesService) : base(
            triggerUnitRulesService)
        {
        }

        protected override ISlide Getter(ITrigger trigger)
        {
            // Searches the root slide's sub-slides plus the root itself; null when no guid
            // matches.
            ISlide GetSlideFromGuid(Guid slideGuid)
            {
                return trigger.Slide.RootSlide.SubSlides
                    .Concat(new[] { trigger.Slide.RootSlide })
                    .SingleOrDefault(slide => slide.Guid.Equals(slideGuid));
            }

            // Self returns the trigger's own slide whatever the action or the stored guids hold.
            if (trigger.ActionSubType == ActionSubType.Self)
            {
                return trigger.Slide;
            }

            switch (trigger.Action)
            {
                case Action.PauseSlide:
                    return GetSlideFromGuid(trigger.PauseTimelineGuid);
                case Action.ResumeSlide:
                    return GetSlideFromGuid(trigger.ResumeTimelineGuid);
                // Other actions have no timeline target.
                default:
                    return null;
            }
        }

        protected override void Setter(ISlide value, ITrigger trigger)
        {
            // A null slide is stored as Guid.Empty.
            Guid guid = value?.Guid ?? Guid.Empty;

            // For actions other than pause or resume no guid is stored, but ActionSubType is still
            // updated below.
            switch (trigger.Action)
            {
                case Action.PauseSlide:
                    trigger.PauseTimelineGuid = guid;
                    break;
                case Action.ResumeSlide:
                    trigger.ResumeTimelineGuid = guid;
                    break;
            }

            // Choosing the trigger's own slide gives Self, so Getter then returns trigger.Slide
            // directly; choosing any other slide gives Specific and Getter looks the guid up.
            trigger.ActionSubType = guid.Equals(trigger.Slide.Guid) ? ActionSubType.Self : ActionSubType.Specific;
        }
    }
}
