/*
 * An "int" property-store leaf whose "val" starts at 0. The IPropertyStoreValue view unwraps it
 * and returns the plain int boxed as an object.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.PropertyStore
{
    [Schema("int")]
    public sealed class PropertyInt32Model : ModelLeafElement, IPropertyStoreValue
    {
        [Schema("val")]
        public Int32Value Value { get; set; } = 0;

        object IPropertyStoreValue.Value
        {
            get { return Value.Value; }
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<PropertyInt32Model>(deep);
        }
    }
}
