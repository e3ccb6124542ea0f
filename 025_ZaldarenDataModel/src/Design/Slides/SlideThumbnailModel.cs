namespace Zaldaren.DataModel.Design.Slides
{
    /// <summary>
    /// Slide thumbnail, written as "thumb" instead of "thumbProv".
    /// </summary>
    [Schema("thumb")]
    public sealed class SlideThumbnailModel : ThumbnailModel
    {
        protected override ModelElement CloneModel(bool deep) => CloneModel<SlideThumbnailModel>(deep);
    }
}
