/*
 * Slide layer trigger data with optional show and hide guids seeded from
 * TriggerDataModel.Defaults.SlideLayer; their schema names "showG" and "hideG" match ShapeModel's
 * show and hide guids.
 */
using System.Windows.Forms;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Triggers
{
    [Schema("sldLayer")]
    public sealed class SlideLayerModel : ModelLeafElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return base.CloneModel<SlideLayerModel>(deep);
        }

        [Schema("showG"), NotRequired]
        public GuidValue ShowSubSlideGuid { get; set; } = TriggerDataModel.Defaults.SlideLayer.ShowSubSlideGuid;

        [Schema("hideG"), NotRequired]
        public GuidValue HideSubSlideGuid { get; set; } = TriggerDataModel.Defaults.SlideLayer.HideSubSlideGuid;
    }
}
