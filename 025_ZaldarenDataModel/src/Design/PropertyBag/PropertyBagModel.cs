/*
 * The "propBag" root element, with PropertyBagItemModel declared as its child type; each item is
 * one key and value pair.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.PropertyBag
{
    [ChildElementInfo(typeof(PropertyBagItemModel))]
    [Schema("propBag")]
    public sealed class PropertyBagModel : ModelCompositeElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<PropertyBagModel>(deep);
        }
    }
}
