/*
 * Zoom animation stored as zoom, adding VanishingPoint under vp with default Shape. It derives
 * straight from AnimationModel, so it has no Direction.
 */
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Animations
{
    [Schema("zoom")]
    public sealed class ZoomAnimationModel : AnimationModel
    {
        protected override ModelElement CloneModel(bool deep) { return this.CloneModel<ZoomAnimationModel>(deep); }

        public ZoomAnimationModel() { }

        [Schema("vp")]
        public EnumValue<VanishingPoint> VanishingPoint { get; set; } = Enums.VanishingPoint.Shape;
    }
}
