/*
 * Plain-text child of a shape, with an implicit conversion from string.
 */
namespace Zaldaren.DataModel.Design.Shapes
{
    [Schema("text")]
    public sealed class ShapeTextModel : ModelLeafTextElement
    {
        public static implicit operator ShapeTextModel(string value)
        {
            // Each conversion builds a new element; for example, assigning "Hello" to a shape's
            // Text replaces the child.
            return new ShapeTextModel {Text = value};
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return base.CloneModel<ShapeTextModel>(deep);
        }
    }
}
