/*
 * Value-type model tagged "lumOff"; its CloneModel override passes its own type and the deep flag
 * to the generic base helper.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("lumOff")]
    public sealed class LuminanceOffsetModel : ValueTypeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<LuminanceOffsetModel>(deep);
        }
    }
}
