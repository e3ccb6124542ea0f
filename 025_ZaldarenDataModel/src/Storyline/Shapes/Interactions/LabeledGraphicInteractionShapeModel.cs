/*
 * A concrete interaction shape stored as labelGraphIntr that inherits the interaction properties
 * child and adds one setting, the image type, which defaults to Picture.
 */
using System.Runtime.CompilerServices;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Storyline.Shapes.Interactions
{
    [Schema("labelGraphIntr")]
    public sealed class LabeledGraphicInteractionShapeModel : InteractionBaseShapeModel
    {
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<LabeledGraphicInteractionShapeModel>(deep);

        [Schema("imageType")]
        public EnumValue<LabeledGraphicInteractionImageType> ImageType { get; set; } = LabeledGraphicInteractionImageType.Picture;
    }
}
