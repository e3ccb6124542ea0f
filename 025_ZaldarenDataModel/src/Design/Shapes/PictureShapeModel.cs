using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Shapes
{
    /// <summary>
    /// A picture shape: its crop and scale, how the image is blended and whether it zooms when
    /// clicked in the player.
    /// </summary>
    [ChildElementInfo(typeof(PictureCropModel))]
    [Schema("pic")]
    public class PictureShapeModel : ShapeModel
    {
        /// <summary>
        /// False until the shape has been given its first image.
        /// </summary>
        [Schema("imgSet")]
        public BooleanValue ImageIsSet { get; set; } = (BooleanValue)false;

        [Schema("freeform")]
        public BooleanValue FreeForm { get; set; } = (BooleanValue)false;

        [Schema("useFileName")]
        public BooleanValue UseFileNameForShapeName { get; set; } = (BooleanValue)false;

        [Schema("blend")]
        public EnumValue<BlendOperation> BlendOperation { get; set; } = Enums.BlendOperation.SourceCopy;

        /// <summary>
        /// Indeterminate takes the placeholder's setting.
        /// </summary>
        [Schema("zoom")]
        public EnumValue<BoolState> Zoom { get; set; } = BoolState.Indeterminate;

        public PictureCropModel Crop { get { return GetElement<PictureCropModel>(); } set { SetElement(value); } }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<PictureShapeModel>(deep);
        }
    }
}
