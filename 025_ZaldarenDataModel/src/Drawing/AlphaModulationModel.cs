/*
 * Value-type model tagged "alphaMod"; its CloneModel override passes its own type and the deep
 * flag to the generic base helper.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("alphaMod")]
    public sealed class AlphaModulationModel : ValueTypeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<AlphaModulationModel>(deep);
        }
    }
}
