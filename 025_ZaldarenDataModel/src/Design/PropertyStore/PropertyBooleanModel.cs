/*
 * A "bool" property-store leaf whose "val" starts as false. The IPropertyStoreValue view unwraps
 * it and returns the plain bool boxed as an object.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.PropertyStore
{
    [Schema("bool")]
    public sealed class PropertyBooleanModel : ModelLeafElement, IPropertyStoreValue
    {
        [Schema("val")]
        public BooleanValue Value { get; set; } = false;

        object IPropertyStoreValue.Value
        {
            get { return Value.Value; }
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<PropertyBooleanModel>(deep);
        }
    }
}
