using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Enums;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Makes all selected text uppercase.
/// </summary>
public class FontCaseUpperCommand : BaseCommand
{
    /// <summary>
    /// Initializes a new instance of the <see cref="FontCaseUpperCommand"/> class.
    /// </summary>
    protected internal FontCaseUpperCommand()
    {
    }

    /// <summary>
    /// Gets the text that is displayed on the control.
    /// </summary>
    public override string Text => Properties.Resources.FontCaseUpperCommandText;

    /// <summary>
    /// Gets the text to use as the tooltip title.
    /// </summary>
    public override string ToolTipTitle => string.Empty;

    /// <see cref="CommandBase.OnExecute(object[])"/>
    protected override void OnExecute(params object[] values)
    {
        // Focus is returned to the notes pane when needed before the change.
        Stage.ReFocusNotesPaneIfNeeded();

        using (UndoManager.BeginUndoGrouping(Properties.Resources.FontCaseUpperCommandTransactionName))
        {
            // Only the characters are rewritten to uppercase. The capitalization type is left as
            // it was.
            FormatterContext.SetTextCase(TextCase.Upper);
        }
    }

    /// <see cref="CommandBase.OnUpdate()"/>
    protected override void OnUpdate()
    {
        Enabled = true;
        Visible = true;
    }
}
