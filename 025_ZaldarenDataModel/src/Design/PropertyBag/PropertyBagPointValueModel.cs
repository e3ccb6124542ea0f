/*
 * Reuses PointModel under the schema name "pt" so that a point can be one of a bag value's
 * children.
 */
using Zaldaren.DataModel.SimpleModels;

namespace Zaldaren.DataModel.Design.PropertyBag
{
    [Schema("pt")]
    public sealed class PropertyBagPointValueModel : PointModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<PropertyBagPointValueModel>(deep);
        }
    }
}
