/*
 * Reuses SizeModel under "sz", the schema name PropertyBagSizeValueModel also uses, and exposes
 * its inherited Value through IPropertyStoreValue.
 */
using Zaldaren.DataModel.SimpleModels;

namespace Zaldaren.DataModel.Design.PropertyStore
{
    [Schema("sz")]
    public sealed class PropertySizeModel : SizeModel, IPropertyStoreValue
    {
        object IPropertyStoreValue.Value
        {
            get { return Value; }
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<PropertySizeModel>(deep);
        }
    }
}
