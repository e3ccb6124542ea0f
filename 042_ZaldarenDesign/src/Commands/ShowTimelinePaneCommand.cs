/*
 * Forwards both execution and check-state changes to the command registered as RibbonShowTimeline.
 */
using System;
using Zaldaren.Resources;
namespace Zaldaren.Design.Commands;

public class ShowTimelinePaneCommand : BaseCommand {
    protected ShowTimelinePaneCommand() {
        Image = StockResources.GetSharedImage(StockImages.Clock);
        Enabled = true;
        Visible = true;
    }

    public override string Text => Properties.Resources.ShowTimelinePaneCommandText;

    public override string ToolTipTitle => string.Empty;

    protected override void OnExecute(params object[] values) {
        GetCommand("RibbonShowTimeline").Execute();
    }

    protected override void OnCheckChanged(EventArgs e) {
        Execute();
    }

    protected override void OnUpdate() {
        // Update hides and disables the command, overriding the visible, enabled values set in the
        // constructor.
        Visible = false;
        Enabled = false;
    }
}
