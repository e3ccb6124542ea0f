namespace Zaldaren.DataModel.Drawing;

/// <summary>
/// Extended color scheme color for Light Background 1.
/// </summary>
[Schema("lt1")]
public sealed class ThemeColorLight1Model : ThemeColorListItemModel
{
    /// <summary>
    /// Follows the system window background color rather than a fixed value.
    /// </summary>
    public ThemeColorLight1Model()
    {
        SrgbColor.Color = Defaults.Light1Color;
    }

    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<ThemeColorLight1Model>(deep);
    }
}
