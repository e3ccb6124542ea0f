/*
 * Size model serialized as "currSz" and used as the current-size child of ResizeCalculatorModel.
 */
namespace Zaldaren.DataModel.Design.Slides
{
    [Schema("currSz")]
    public sealed class ResizeCalculatorCurrentSizeModel : SimpleModels.SizeModel
    {
        protected override ModelElement CloneModel(bool deep) => CloneModel<ResizeCalculatorCurrentSizeModel>(deep);
    }
}
