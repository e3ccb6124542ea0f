/*
 * Rectangle model serialized as "cropRect" and used as the crop child of ResizeCalculatorModel.
 */
namespace Zaldaren.DataModel.Design.Slides
{
    [Schema("cropRect")]
    public sealed class ResizeCalculatorCropRectangleModel : SimpleModels.RectangleModel
    {
        protected override ModelElement CloneModel(bool deep) => CloneModel<ResizeCalculatorCropRectangleModel>(deep);
    }
}
