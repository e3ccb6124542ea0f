/*
 * Value-type model tagged "satOff"; its CloneModel override passes its own type and the deep flag
 * to the generic base helper.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("satOff")]
    public sealed class SaturationOffsetModel : ValueTypeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<SaturationOffsetModel>(deep);
        }
    }
}
