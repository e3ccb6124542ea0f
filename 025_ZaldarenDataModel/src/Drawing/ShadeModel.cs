/*
 * Value-type model tagged "shade", whose CloneModel passes its own type to the generic base
 * helper.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("shade")]
    public sealed class ShadeModel : ValueTypeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ShadeModel>(deep);
        }
    }
}
