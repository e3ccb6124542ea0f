/*
 * A "dt" property-store leaf holding a DateTimeValue under "val". The IPropertyStoreValue view
 * returns the unwrapped date and time, and no initial value is assigned here.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.PropertyStore
{
    [Schema("dt")]
    public sealed class PropertyDateTimeModel : ModelLeafElement, IPropertyStoreValue
    {
        [Schema("val")]
        public DateTimeValue Value { get; set; }

        object IPropertyStoreValue.Value
        {
// ReSharper disable once PossibleNullReferenceException
            get { return Value.Value; }
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<PropertyDateTimeModel>(deep);
        }
    }
}
