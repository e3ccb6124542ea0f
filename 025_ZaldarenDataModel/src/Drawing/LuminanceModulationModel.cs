/*
 * Value-type model tagged "lumMod"; its CloneModel override passes its own type and the deep flag
 * to the generic base helper.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("lumMod")]
    public sealed class LuminanceModulationModel : ValueTypeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<LuminanceModulationModel>(deep);
        }
    }
}
