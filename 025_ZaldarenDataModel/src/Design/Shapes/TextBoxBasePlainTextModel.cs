/*
 * Plain-text element for a text box, whose Text starts as null when constructed with no arguments.
 */
namespace Zaldaren.DataModel.Design.Shapes
{
    [Schema("plain")]
    public sealed class TextBoxBasePlainTextModel : ModelLeafTextElement
    {
        public TextBoxBasePlainTextModel()
        {
            Text = null;
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<TextBoxBasePlainTextModel>(deep);
        }
    }
}
