/*
 * Value-type model tagged "grad", whose CloneModel passes its own type to the generic base helper.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("grad")]
    public sealed class GraduationModel : ValueTypeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<GraduationModel>(deep);
        }
    }
}
