/*
 * Value-type model tagged "green", whose CloneModel passes its own type to the generic base
 * helper.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("green")]
    public sealed class GreenModel : ValueTypeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<GreenModel>(deep);
        }
    }
}
