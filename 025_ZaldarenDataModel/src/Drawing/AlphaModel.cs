/*
 * Value-type model tagged with schema name "alpha", whose CloneModel passes its own type to the
 * generic base helper.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("alpha")]
    public sealed class AlphaModel : ValueTypeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<AlphaModel>(deep);
        }
    }
}
