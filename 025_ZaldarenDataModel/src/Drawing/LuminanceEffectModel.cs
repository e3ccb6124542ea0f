/*
 * Value-type model tagged "lumEff"; its CloneModel override passes its own type and the deep flag
 * to the generic base helper.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("lumEff")]
    public sealed class LuminanceEffectModel : ValueTypeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<LuminanceEffectModel>(deep);
        }
    }
}
