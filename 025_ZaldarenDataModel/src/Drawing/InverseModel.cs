/*
 * Theme-color element model tagged "inv", whose CloneModel passes its own type to the generic base
 * helper.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("inv")]
    public sealed class InverseModel : ThemeColorElementModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<InverseModel>(deep);
        }
    }
}
