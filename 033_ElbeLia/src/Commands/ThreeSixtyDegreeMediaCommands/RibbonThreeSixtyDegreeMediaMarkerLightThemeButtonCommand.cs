/*
 * Supplies the light marker theme to the shared theme button command, which does the applying and
 * the check state.
 */
using Zaldaren.Enums;
using Zaldaren.Resources;
using ElbeLia.Properties;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands;

internal sealed class RibbonThreeSixtyDegreeMediaMarkerLightThemeButtonCommand : RibbonThreeSixtyDegreeMediaMarkerThemeButtonCommand
{
    public override string Text => Properties.Resources.LightThemeName;

    public override string ToolTipTitle => Properties.Resources.LightThemeToolTip;

    protected override ThreeSixtyDegreeMediaMarkerTheme Theme => ThreeSixtyDegreeMediaMarkerTheme.Light;

    public RibbonThreeSixtyDegreeMediaMarkerLightThemeButtonCommand()
    {
        Image = StockResources.GetImage(StockImages.ZaldarenColor16);
    }
}
