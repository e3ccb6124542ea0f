/*
 * Margins element named "textMargin" whose parameterless constructor starts all four values at -1.
 */
namespace Zaldaren.DataModel.Design.Shapes
{
    [SchemaAttribute("textMargin")]
    public sealed class TextMarginsModel : DataModel.Drawing.MarginsModel
    {
        public TextMarginsModel()
            : base(-1, -1, -1, -1)
        {
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<TextMarginsModel>(deep);
        }
    }
}
