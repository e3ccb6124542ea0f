/*
 * The "propLst" element, with two declared child types: PropertyValueModel entries for typed
 * values and PropertyStringModel entries for text, each carrying an integer id.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.PropertyStore
{
    [ChildElementInfo(typeof(PropertyValueModel))]
    [ChildElementInfo(typeof(PropertyStringModel))]
    [Schema("propLst")]
    public sealed class PropertyStoreModel : ModelCompositeElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<PropertyStoreModel>(deep);
        }
    }
}
