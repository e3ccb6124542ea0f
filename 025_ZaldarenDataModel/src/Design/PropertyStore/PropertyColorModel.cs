/*
 * A "clr" property-store leaf holding a ColorValue under "val". The IPropertyStoreValue view
 * returns the unwrapped color, and no initial value is assigned here.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.PropertyStore
{
    [Schema("clr")]
    public sealed class PropertyColorModel : ModelLeafElement, IPropertyStoreValue
    {
        [Schema("val")]
        public ColorValue Value { get; set; }

        object IPropertyStoreValue.Value
        {
// ReSharper disable once PossibleNullReferenceException
            get { return Value.Value; }
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<PropertyColorModel>(deep);
        }
    }
}
