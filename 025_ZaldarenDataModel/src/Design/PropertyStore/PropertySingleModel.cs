/*
 * A "single" property-store leaf whose "val" starts at 0. The IPropertyStoreValue view unwraps it
 * and returns the plain float boxed as an object.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.PropertyStore
{
    [Schema("single")]
    public sealed class PropertySingleModel : ModelLeafElement, IPropertyStoreValue
    {
        [Schema("val")]
        public SingleValue Value { get; set; } = 0;

        object IPropertyStoreValue.Value
        {
            get { return Value.Value; }
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<PropertySingleModel>(deep);
        }
    }
}
