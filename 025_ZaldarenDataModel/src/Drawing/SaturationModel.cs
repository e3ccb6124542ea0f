/*
 * Value-type model tagged "sat", whose CloneModel passes its own type to the generic base helper.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("sat")]
    public sealed class SaturationModel : ValueTypeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<SaturationModel>(deep);
        }
    }
}
