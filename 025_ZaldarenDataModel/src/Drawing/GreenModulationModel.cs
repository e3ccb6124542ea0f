/*
 * Value-type model tagged "greenMod"; its CloneModel override passes its own type and the deep
 * flag to the generic base helper.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("greenMod")]
    public sealed class GreenModulationModel : ValueTypeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<GreenModulationModel>(deep);
        }
    }
}
