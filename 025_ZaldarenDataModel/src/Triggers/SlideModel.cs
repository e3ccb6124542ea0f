/*
 * Slide trigger data: optional guids for jumping to, showing in a light box, or printing a slide,
 * each seeded from TriggerDataModel defaults, plus a navigation flag.
 */
using System.Windows.Forms;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Triggers
{
    [Schema("slide")]
    public sealed class SlideModel : ModelLeafElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return base.CloneModel<SlideModel>(deep);
        }

        [Schema("jumpG"), NotRequired]
        public GuidValue JumpToSlideGuid { get; set; } = TriggerDataModel.Defaults.Slide.JumpToSlideGuid;

        [Schema("lightBoxG"), NotRequired]
        public GuidValue LightBoxSlideGuid { get; set; } = TriggerDataModel.Defaults.Slide.LightBoxSlideGuid;

        [Schema("printG"), NotRequired]
        public GuidValue PrintSlideGuid { get; set; } = TriggerDataModel.Defaults.Slide.PrintSlideGuid;

        /// <summary>
        /// Starts false and, unlike the three guids, is not marked NotRequired.
        /// </summary>
        [Schema("showNav")]
        public BooleanValue LightBoxShowNavigation { get; set; } = false;
    }
}
