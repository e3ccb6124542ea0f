/*
 * Drops the dragged shapes on the focused layer as a move, with the current slide batching its
 * updates. Unlike the copy command, no undo group is opened here, and the command is always
 * visible and enabled.
 */
using System.Windows.Forms;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

public sealed class ShapeMoveHereCommand : BaseCommand {
    private ShapeMoveHereCommand() {
        Shortcut = Shortcut.None;
        Image = StockResources.GetSharedImage(StockImages.PasteHtml);
        Events = ProjectEvent.None;
    }

    public override string Text => Properties.Resources.ShapeMoveHereCommandText;

    public override string ToolTipTitle => string.Empty;

    protected override void OnExecute(params object[] values) {
        if (Stage.Layers.IsDragging && Stage.FocusedLayer is not null) {
            using (ProjectProvider.CurrentSlideBase.BeginUpdate()) {
                // The flag is cleared explicitly so that a copy flag left from an earlier drop
                // does not apply.
                Stage.FocusedLayer.IsCopyOperation = false;
                Stage.FocusedLayer.DropHere();
            }
        }
    }

    protected override void OnUpdate() {
        Visible = true;
        Enabled = true;
    }
}
