/*
 * Value-type model tagged "redMod", whose CloneModel passes its own type to the generic base
 * helper.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("redMod")]
    public sealed class RedModulationModel : ValueTypeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<RedModulationModel>(deep);
        }
    }
}
