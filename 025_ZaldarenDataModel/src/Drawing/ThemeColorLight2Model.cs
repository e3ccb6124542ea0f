namespace Zaldaren.DataModel.Drawing;

/// <summary>
/// Extended color scheme color for Light Background 2.
/// </summary>
[Schema("lt2")]
public sealed class ThemeColorLight2Model : ThemeColorListItemModel
{
    /// <summary>
    /// Starts at the fixed default for Light Background 2 from Defaults.
    /// </summary>
    public ThemeColorLight2Model()
    {
        SrgbColor.Color = Defaults.Light2Color;
    }

    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<ThemeColorLight2Model>(deep);
    }
}
