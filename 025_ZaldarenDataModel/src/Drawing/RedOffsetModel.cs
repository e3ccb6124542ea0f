/*
 * Value-type model tagged "redOff", whose CloneModel passes its own type to the generic base
 * helper.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("redOff")]
    public sealed class RedOffsetModel : ValueTypeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<RedOffsetModel>(deep);
        }
    }
}
