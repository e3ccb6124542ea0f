/*
 * Theme-color element model tagged "comp", whose CloneModel passes its own type to the generic
 * base helper.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("comp")]
    public sealed class ComplementModel : ThemeColorElementModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ComplementModel>(deep);
        }
    }
}
