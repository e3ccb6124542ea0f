/*
 * A shape mask transition whose direction follows its shape type, which is stored under "type" and
 * defaults to Circle.
 */
using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Transitions
{
    [Schema("shape")]
    public sealed class ShapeTransitionModel : MaskTransitionModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ShapeTransitionModel>(deep);
        }

        [Schema("dir")]
        public override EnumValue<Direction> Direction
        {
            // Direction is derived, not stored: ShapeType In gives Direction In and any other
            // shape gives Out, so the default Circle reads as Out. A set goes to the base field
            // and is not read back here.
            get { return (ShapeType == Enums.ShapeType.In) ? Enums.Direction.In : Enums.Direction.Out; }
            set { base.Direction = value; }
        }

        [Schema("type")]
        public EnumValue<ShapeType> ShapeType { get; set; } = Enums.ShapeType.Circle;
    }
}
