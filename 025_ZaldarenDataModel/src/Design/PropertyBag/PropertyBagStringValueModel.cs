/*
 * A text leaf named "str" whose text is the string value of a property bag entry.
 */
namespace Zaldaren.DataModel.Design.PropertyBag
{
    [Schema("str")]
    public sealed class PropertyBagStringValueModel : ModelLeafTextElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<PropertyBagStringValueModel>(deep);
        }
    }
}
