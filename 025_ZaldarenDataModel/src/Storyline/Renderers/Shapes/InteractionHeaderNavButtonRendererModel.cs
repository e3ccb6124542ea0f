namespace Zaldaren.DataModel.Storyline.Renderers.Shapes;

/// <summary>
/// Interaction Header Navigation Button renderer class.
/// </summary>
[Schema("intrHdrNavBtn")]
public sealed class InteractionHeaderNavButtonRendererModel : InteractionHeaderButtonBaseRendererModel
{
    /// <summary>
    /// Overridden so a clone keeps the intrHdrNavBtn schema name rather than the button base.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<InteractionHeaderNavButtonRendererModel>(deep);
    }
}
