/*
 * Reuses SizeModel under the schema name "sz" so that a size can be one of a bag value's children.
 */
using Zaldaren.DataModel.SimpleModels;

namespace Zaldaren.DataModel.Design.PropertyBag
{
    [Schema("sz")]
    public sealed class PropertyBagSizeValueModel : SizeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<PropertyBagSizeValueModel>(deep);
        }
    }
}
