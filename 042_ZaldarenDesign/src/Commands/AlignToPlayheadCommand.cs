using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands;

/// <summary>
/// Aligns the selected layers to the playhead: their start moves to the timeline's current time.
/// </summary>
[Command("AlignToPlayhead")]
public sealed class AlignToPlayheadCommand : AlignToCommandBase
{
    internal AlignToPlayheadCommand()
    {
        Shortcut = Shortcut.None;
        Image = StockResources.GetSharedImage(StockImages.AlignToPlayhead);
    }

    public override string Text => Properties.Resources.AlignObjectToPlayheadCommandText;

    protected override string TransactionName => Properties.Resources.AlignToPlayheadCommandTransactionName;

    public override string ToolTipTitle => string.Empty;

    protected override void OnExecute(params object?[]? values)
    {
        AlignToTime(ProjectFile.TimelineService.CurrentTime);
    }

    protected override void OnUpdate()
    {
        // Shown and enabled only while a slide is open, as the other alignments.
        Visible = ProjectProvider.CurrentSlideBase is not null;
        Enabled = Visible;
    }
}
