/*
 * Trigger entry owned by a slide rather than a shape: the base gets a null Shape, and the slide is
 * kept in Slide instead.
 */
using Zaldaren.Design;
using ElbeLia.Import.PowerPoint.ObjectModel;

namespace ElbeLia.Import.PowerPoint
{
    internal sealed class ActionSettingSlideTriggerEntry : ActionSettingTriggerEntry
    {
        public ISlide Slide { get; private set; }

        public ActionSettingSlideTriggerEntry(ISlide slide, ActionSettingInfo actionSettingInfo) : base(null, actionSettingInfo)
        {
            Slide = slide;
        }
    }
}
