/*
 * Value-type model tagged "blue", whose CloneModel passes its own type to the generic base helper.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("blue")]
    public sealed class BlueModel : ValueTypeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<BlueModel>(deep);
        }
    }
}
