using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Enums;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Toggle between upper case, lower case, and the opposite case.
/// </summary>
public class FontCaseToggleCommand : BaseCommand
{
    /// <summary>
    /// Initializes a new instance of the <see cref="FontCaseToggleCommand"/> class.
    /// </summary>
    protected internal FontCaseToggleCommand()
    {
    }

    /// <summary>
    /// Gets the text that is displayed on the control.
    /// </summary>
    public override string Text => Properties.Resources.FontCaseToggleCommandText;

    /// <summary>
    /// Gets the text to use as the tooltip title.
    /// </summary>
    public override string ToolTipTitle => string.Empty;

    /// <see cref="CommandBase.OnExecute(object[])"/>
    protected override void OnExecute(params object[] values)
    {
        // Focus is restored to the notes pane when needed before the toggle runs.
        Stage.ReFocusNotesPaneIfNeeded();

        using (UndoManager.BeginUndoGrouping(Properties.Resources.FontCaseToggleCommandTransactionName))
        {
            // Each character's case is inverted. The capitalization type is then set to None, so
            // the inverted text is visible rather than shown in all caps.
            FormatterContext.SetTextCase(TextCase.Toggle);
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
