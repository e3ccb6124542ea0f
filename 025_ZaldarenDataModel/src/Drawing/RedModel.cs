/*
 * Value-type model tagged "red"; CloneModel passes its own type to the generic base helper.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("red")]
    public sealed class RedModel : ValueTypeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<RedModel>(deep);
        }
    }
}
