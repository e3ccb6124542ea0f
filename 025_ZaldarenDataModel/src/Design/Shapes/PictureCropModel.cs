using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Shapes
{
    /// <summary>
    /// How a picture's image is cropped and scaled into the shape.
    /// </summary>
    [ChildElementInfo(typeof(PictureCropRectangleModel))]
    [Schema("crop")]
    public sealed class PictureCropModel : ModelCompositeElement
    {
        [Schema("cropped")]
        public BooleanValue IsCropped { get; set; } = (BooleanValue)false;

        [Schema("scaleX")]
        public SingleValue ScaleFactorX { get; set; } = (SingleValue)1f;

        [Schema("scaleY")]
        public SingleValue ScaleFactorY { get; set; } = (SingleValue)1f;

        /// <summary>
        /// The part of the image shown, in image pixels.
        /// </summary>
        public PictureCropRectangleModel Crop { get { return GetElement<PictureCropRectangleModel>(); } set { SetElement(value); } }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<PictureCropModel>(deep);
        }
    }
}
