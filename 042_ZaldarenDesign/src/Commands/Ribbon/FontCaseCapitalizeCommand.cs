using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Enums;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Capitalizes all words in all selected paragraphs.
/// </summary>
public class FontCaseCapitalizeCommand : BaseCommand
{
    /// <summary>
    /// Initializes a new instance of the <see cref="FontCaseCapitalizeCommand"/> class.
    /// </summary>
    protected internal FontCaseCapitalizeCommand()
    {
    }

    /// <summary>
    /// Gets the text that is displayed on the control.
    /// </summary>
    public override string Text => Properties.Resources.FontCaseCapitalizeCommandText;

    /// <summary>
    /// Gets the text to use as the tooltip title.
    /// </summary>
    public override string ToolTipTitle => string.Empty;

    /// <see cref="CommandBase.OnExecute(object[])"/>
    protected override void OnExecute(params object[] values)
    {
        // Focus is restored to the notes pane first, so the case change applies to the intended
        // text.
        Stage.ReFocusNotesPaneIfNeeded();

        using (UndoManager.BeginUndoGrouping(Properties.Resources.FontCaseCapitalizeCommandTransactionName))
        {
            // The characters are rewritten first. Capitalization is then reset to None, so an
            // AllCaps display setting cannot hide the new case.
            FormatterContext.SetTextCase(TextCase.Title);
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
