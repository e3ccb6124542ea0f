/*
 * A text leaf named "key" that holds a property bag item's name; copies stay this type.
 */
namespace Zaldaren.DataModel.Design.PropertyBag
{
    [Schema("key")]
    public sealed class PropertyBagItemKeyModel : ModelLeafTextElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<PropertyBagItemKeyModel>(deep);
        }
    }
}
