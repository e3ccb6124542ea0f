/*
 * Tint adjustment element, tag tint; its integer val comes from ValueTypeModel.
 */
namespace Zaldaren.DataModel.Drawing;

/// <summary>
/// Tint.
/// </summary>
[Schema("tint")]
public sealed class TintModel : ValueTypeModel
{
    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<TintModel>(deep);
    }
}
