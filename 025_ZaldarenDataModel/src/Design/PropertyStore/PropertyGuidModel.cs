/*
 * A "guid" property-store leaf holding a GuidValue under "val". The IPropertyStoreValue view
 * returns the unwrapped Guid boxed as an object.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.PropertyStore
{
    [Schema("guid")]
    public sealed class PropertyGuidModel : ModelLeafElement, IPropertyStoreValue
    {
        [Schema("val")]
        public GuidValue Value { get; set; }

        object IPropertyStoreValue.Value
        {
            get { return Value.Value; }
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<PropertyGuidModel>(deep);
        }
    }
}
