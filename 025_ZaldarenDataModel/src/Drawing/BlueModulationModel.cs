/*
 * Value-type model tagged "blueMod"; its CloneModel override passes its own type and the deep flag
 * to the generic base helper.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("blueMod")]
    public sealed class BlueModulationModel : ValueTypeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<BlueModulationModel>(deep);
        }
    }
}
