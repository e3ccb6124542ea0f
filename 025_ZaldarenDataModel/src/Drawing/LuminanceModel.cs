/*
 * Value-type model tagged "lum", whose CloneModel passes its own type to the generic base helper.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("lum")]
    public sealed class LuminanceModel : ValueTypeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<LuminanceModel>(deep);
        }
    }
}
