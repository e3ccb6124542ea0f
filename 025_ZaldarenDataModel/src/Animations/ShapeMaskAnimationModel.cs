using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Animations
{
    /// <summary>
    /// Shape mask animation stored as shpMask. It adds MaskDirection under maskDir, default In, and
    /// Mask under mask, default Circle. Both sit on top of the Direction inherited through
    /// MaskAnimationModel.
    /// </summary>
    [Schema("shpMask")]
    public sealed class ShapeMaskAnimationModel : MaskAnimationModel
    {
        protected override ModelElement CloneModel(bool deep) { return this.CloneModel<ShapeMaskAnimationModel>(deep); }


        [Schema("maskDir")]
        public EnumValue<ShapeMaskDirection> MaskDirection { get; set; } = Enums.ShapeMaskDirection.In;

        [Schema("mask")]
        public EnumValue<ShapeMask> Mask { get; set; } = Enums.ShapeMask.Circle;

        public ShapeMaskAnimationModel() { }
    }
}
