/*
 * Value-type model tagged "hue"; CloneModel passes its own type to the generic base helper.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("hue")]
    public sealed class HueModel : ValueTypeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<HueModel>(deep);
        }
    }
}
