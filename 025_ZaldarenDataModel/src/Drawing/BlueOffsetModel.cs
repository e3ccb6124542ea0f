/*
 * Value-type model tagged "blueOff", whose CloneModel passes its own type to the generic base
 * helper.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("blueOff")]
    public sealed class BlueOffsetModel : ValueTypeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<BlueOffsetModel>(deep);
        }
    }
}
