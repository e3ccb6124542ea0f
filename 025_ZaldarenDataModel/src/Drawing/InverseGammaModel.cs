/*
 * Value-type model tagged "invGamma", whose CloneModel passes its own type to the generic base
 * helper.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("invGamma")]
    public sealed class InverseGammaModel : ValueTypeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<InverseGammaModel>(deep);
        }
    }
}
