/*
 * Leaf element "resize" holding the default font name and size recorded at the last resize,
 * starting as an empty name and size 0.
 */
namespace Zaldaren.DataModel.Design.Shapes
{
    [SchemaAttribute("resize")]
    public sealed class TextResizeModel : ModelLeafElement
    {
        [SchemaAttribute("fontNm")]
        public SimpleTypes.StringValue LastResizedDefaultFontName { get; set; } = string.Empty;

        [SchemaAttribute("fontSz")]
        public SimpleTypes.SingleValue LastResizedDefaultFontSize { get; set; } = 0F;


        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<TextResizeModel>(deep);
        }
    }
}
