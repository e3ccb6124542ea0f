/*
 * Value-type model tagged "greenOff", whose CloneModel passes its own type to the generic base
 * helper.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("greenOff")]
    public sealed class GreenOffsetModel : ValueTypeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<GreenOffsetModel>(deep);
        }
    }
}
