/*
 * Ribbon toggle that adds or removes the tooltip on the editor's selected marker. Its tooltip text
 * names a hotspot or a marker depending on the selection. It is enabled only when default commands
 * are allowed, the image has tooltips enabled and a marker is selected, and it is checked while
 * that marker has a tooltip.
 */
namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands;

using System.Threading.Tasks;

using Zaldaren.Design.Commands;

using global::Zaldaren.Design.ThreeSixtyDegreeMedia;
using global::Zaldaren.Resources;
using global::ElbeLia.Properties;

internal sealed class RibbonThreeSixtyDegreeMediaTooltipCommand : ThreeSixtyDegreeMediaEditorAsyncCommand
{
    public RibbonThreeSixtyDegreeMediaTooltipCommand()
    {
        Events |= ProjectEvent.ViewChanged | ProjectEvent.CurrentSlideChanged;
        Image = StockResources.GetSharedImage(StockImages._16x16_ShapeTooltip);
        QuickAccessKey = "T";
    }

    public override string Text => Resources.ThreeSixtyDegreeMediaTooltip;

    /// <summary>
    /// Hotspot selections get their own tooltip text; every other selection uses the marker text.
    /// </summary>
    public override string ToolTipTitle =>
        Editor.IsSelectedMarkerHotspot
            ? Resources.ThreeSixtyDegreeMediaTooltipHotspotTooltip
            : Resources.ThreeSixtyDegreeMediaTooltipMarkerTooltip;

    protected override async Task OnExecuteAsync(params object[] values)
    {
        // Requests the opposite of the current tooltip state; ConfigureAwait(true) keeps the
        // shape-effect notification on the captured context.
        await Editor.SetTooltipStateAsync(!(Editor?.SelectedMarkerHasTooltip ?? false)).ConfigureAwait(true);

        Command.NotifyShapeEffectChanged();
    }

    protected override void OnUpdate()
    {
        // Does not call base.OnUpdate, so Enabled is computed from scratch. The && chain reads
        // Editor.Image only after AreDefaultCommandsEnabled is true.
        Enabled = CommandConditions.AreDefaultCommandsEnabled &&
            Editor.Image.TooltipsEnabled &&
            IsMarkerSelected;

        // Tied to Enabled, so a disabled button never shows checked.
        Checked = Enabled && Editor.SelectedMarkerHasTooltip;
    }
}
