/*
 * Value-type model tagged "hueOff", whose CloneModel passes its own type to the generic base
 * helper.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("hueOff")]
    public sealed class HueOffsetModel : ValueTypeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<HueOffsetModel>(deep);
        }
    }
}
