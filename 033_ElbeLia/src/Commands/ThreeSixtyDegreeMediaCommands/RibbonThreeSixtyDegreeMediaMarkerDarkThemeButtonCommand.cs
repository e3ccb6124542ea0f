using Zaldaren.Enums;
using Zaldaren.Resources;
using ElbeLia.Properties;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands;

/// <summary>
/// Dark marker theme button, the light button's counterpart in the theme gallery; the base class
/// handles checking it against the editor's current theme.
/// </summary>
internal sealed class RibbonThreeSixtyDegreeMediaMarkerDarkThemeButtonCommand : RibbonThreeSixtyDegreeMediaMarkerThemeButtonCommand
{
    public override string Text => Properties.Resources.DarkThemeName;

    public override string ToolTipTitle => Properties.Resources.DarkThemeToolTip;

    protected override ThreeSixtyDegreeMediaMarkerTheme Theme => ThreeSixtyDegreeMediaMarkerTheme.Dark;

    public RibbonThreeSixtyDegreeMediaMarkerDarkThemeButtonCommand()
    {
        Image = StockResources.GetImage(StockImages.ZaldarenColor16);
    }
}
