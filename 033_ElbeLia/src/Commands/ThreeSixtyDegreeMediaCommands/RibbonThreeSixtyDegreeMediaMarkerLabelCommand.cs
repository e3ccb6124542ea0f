/*
 * Toggles whether the selected 360-degree media marker shows its panel, and shows the check state
 * to match.
 */
using System.Threading.Tasks;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.Properties;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands;

internal sealed class RibbonThreeSixtyDegreeMediaMarkerLabelCommand : ThreeSixtyDegreeMediaEditorAsyncCommand
{
    public override string Text => Properties.Resources.ThreeSixtyDegreeMediaMarkerLabel;

    public override string ToolTipTitle => Properties.Resources.ThreeSixtyDegreeMediaMarkerLabelTooltip;

    public RibbonThreeSixtyDegreeMediaMarkerLabelCommand()
    {
        Events |= ProjectEvent.HistoryChanged | ProjectEvent.CurrentProjectChanged;

        Image = StockResources.GetSharedImage(StockImages.Icon56);
        QuickAccessKey = "L";
    }

    protected override async Task OnExecuteAsync(params object[] values)
    {
        // Passes the opposite of the current state: a marker that has a panel gets false and loses
        // it, and one without a panel gets true.
        await Editor.SetMarkerPanelState(Editor?.SelectedMarkerHasPanel is false);
        Command.NotifyShapeEffectChanged();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        Enabled &= IsMarkerSelected;
        // With no editor, the null-coalescing falls back to unchecked.
        Checked = Editor?.SelectedMarkerHasPanel ?? false;
    }
}
