/*
 * Value-type model tagged "alphaOff", whose CloneModel passes its own type to the generic base
 * helper.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("alphaOff")]
    public sealed class AlphaOffsetModel : ValueTypeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<AlphaOffsetModel>(deep);
        }
    }
}
