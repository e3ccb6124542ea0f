using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// The highlight popup's "no colour" entry: clears the highlight of the text being edited, as one
/// undoable step.
/// </summary>
public sealed class FontHighlightColorNoneCommand : RibbonFontBaseCommand
{
    internal FontHighlightColorNoneCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.ColorNo);
    }

    public override string Text => Resources.FontHighlightColorNoneCommandText;

    protected override void OnExecute(params object[] values)
    {
        using (UndoManager.BeginUndoGrouping(Resources.FontHighlightColorNoneCommandTransactionName))
        {
            Stage.ReFocusNotesPaneIfNeeded();

            // No highlight is the text's empty back colour.
            FormatterContext.BackColor = (ThemeColor)System.Drawing.Color.Empty;
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // As the highlight button: only where the editor supports highlighting; checked while the
        // whole selection has no highlight (a mixed selection has no back colour).
        Enabled = Enabled && FormatterContext.SupportsFontStyle(Windows.Forms.Spelling.EditorFontStyle.Highlight);
        Checked = Enabled && FormatterContext.BackColor is { } color && color.Color.A == 0;
    }
}
