using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Enums;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Uppercase the first letter of each sentence and all other letters will be lowercase.
/// </summary>
public class FontCaseSentenceCommand : BaseCommand
{
    /// <summary>
    /// Initializes a new instance of the <see cref="FontCaseSentenceCommand"/> class.
    /// </summary>
    protected internal FontCaseSentenceCommand()
    {
    }

    /// <summary>
    /// Gets the text that is displayed on the control.
    /// </summary>
    public override string Text => Properties.Resources.FontCaseSentenceCommandText;

    /// <summary>
    /// Gets the text to use as the tooltip title.
    /// </summary>
    public override string ToolTipTitle => string.Empty;

    /// <see cref="CommandBase.OnExecute(object[])"/>
    protected override void OnExecute(params object[] values)
    {
        // Focus is returned to the notes pane when needed, so the sentence case applies to the
        // right text.
        Stage.ReFocusNotesPaneIfNeeded();

        using (UndoManager.BeginUndoGrouping(Properties.Resources.FontCaseSentenceCommandTransactionName))
        {
            // Sentence case is written into the characters. The capitalization type is then
            // cleared so AllCaps display does not override the result.
            FormatterContext.SetTextCase(TextCase.Sentence);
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
