/*
 * Value-type model tagged "satMod"; its CloneModel override passes its own type and the deep flag
 * to the generic base helper.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("satMod")]
    public sealed class SaturationModulationModel : ValueTypeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<SaturationModulationModel>(deep);
        }
    }
}
