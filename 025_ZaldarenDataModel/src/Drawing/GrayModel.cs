/*
 * Theme-color element model tagged "gray", whose CloneModel passes its own type to the generic
 * base helper.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("gray")]
    public sealed class GrayModel : ThemeColorElementModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<GrayModel>(deep);
        }
    }
}
