using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Enums;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Makes all selected text lowercase.
/// </summary>
public class FontCaseLowerCommand : BaseCommand
{
    /// <summary>
    /// Initializes a new instance of the <see cref="FontCaseLowerCommand"/> class.
    /// </summary>
    protected internal FontCaseLowerCommand()
    {
    }

    /// <summary>
    /// Gets the text that is displayed on the control.
    /// </summary>
    public override string Text => Properties.Resources.FontCaseLowerCommandText;

    /// <summary>
    /// Gets the text to use as the tooltip title.
    /// </summary>
    public override string ToolTipTitle => string.Empty;

    /// <see cref="CommandBase.OnExecute(object[])"/>
    protected override void OnExecute(params object[] values)
    {
        // Focus goes back to the notes pane when needed before the text is changed.
        Stage.ReFocusNotesPaneIfNeeded();

        using (UndoManager.BeginUndoGrouping(Properties.Resources.FontCaseLowerCommandTransactionName))
        {
            // The characters are rewritten to lowercase, then AllCaps display is cleared so the
            // lowercase text is actually shown. Both changes form one undo step.
            FormatterContext.SetTextCase(TextCase.Lower);
            FormatterContext.CapitalizationType = CapitalizationType.None;
        }
    }

    /// <see cref="CommandBase.OnUpdate()"/>
    protected override void OnUpdate()
    {
        Enabled = true;
        Visible = true;
    }
}
