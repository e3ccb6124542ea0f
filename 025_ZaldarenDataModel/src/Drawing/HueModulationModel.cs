/*
 * Value-type model tagged "hueMod", whose CloneModel passes its own type to the generic base
 * helper.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("hueMod")]
    public sealed class HueModulationModel : ValueTypeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<HueModulationModel>(deep);
        }
    }
}
