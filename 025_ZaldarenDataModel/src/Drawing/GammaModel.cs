/*
 * Theme-color element model tagged "gamma", whose CloneModel passes its own type to the generic
 * base helper.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("gamma")]
    public sealed class GammaModel : ThemeColorElementModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<GammaModel>(deep);
        }
    }
}
