namespace Zaldaren.DataModel.Design.Slides
{
    /// <summary>
    /// Speaker notes text for a slide, written as "note".
    /// </summary>
    [Schema("note")]
    public sealed class SlideNoteModel : ModelLeafTextElement
    {
        protected override ModelElement CloneModel(bool deep) => CloneModel<SlideNoteModel>(deep);
    }
}
