/*
 * Models one "prop" entry of a property bag as two declared child elements, a key and a value. The
 * Name and Value properties read those children with GetElement and replace them with SetElement,
 * instead of storing fields of their own.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.PropertyBag
{
    [ChildElementInfo(typeof(PropertyBagItemKeyModel))]
    [ChildElementInfo(typeof(PropertyBagItemValueModel))]
    [Schema("prop")]
    public sealed class PropertyBagItemModel : ModelCompositeElement
    {
        public PropertyBagItemKeyModel Name
        {
            get { return GetElement<PropertyBagItemKeyModel>(); }
            set { SetElement(value); }
        }

        public PropertyBagItemValueModel Value
        {
            get { return GetElement<PropertyBagItemValueModel>(); }
            set { SetElement(value); }
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<PropertyBagItemModel>(deep);
        }
    }
}
