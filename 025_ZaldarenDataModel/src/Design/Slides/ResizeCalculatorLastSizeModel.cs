/*
 * Size model serialized as "lastSz" and used as the last-size child of ResizeCalculatorModel.
 */
namespace Zaldaren.DataModel.Design.Slides
{
    [Schema("lastSz")]
    public sealed class ResizeCalculatorLastSizeModel : SimpleModels.SizeModel
    {
        protected override ModelElement CloneModel(bool deep) => CloneModel<ResizeCalculatorLastSizeModel>(deep);
    }
}
