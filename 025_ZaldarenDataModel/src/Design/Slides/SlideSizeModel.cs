namespace Zaldaren.DataModel.Design.Slides
{
    /// <summary>
    /// Slide dimensions, written as "sz".
    /// </summary>
    [Schema("sz")]
    public sealed class SlideSizeModel : SimpleModels.SizeModel
    {
        protected override ModelElement CloneModel(bool deep) => CloneModel<SlideSizeModel>(deep);
    }
}
