using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Enums;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Sets all text to uppercase.
/// </summary>
public class FontCaseAllCapsCommand : BaseCommand
{
    /// <summary>
    /// Initializes a new instance of the <see cref="FontCaseAllCapsCommand"/> class.
    /// </summary>
    protected internal FontCaseAllCapsCommand()
    {
    }

    /// <summary>
    /// Gets the text that is displayed on the control.
    /// </summary>
    public override string Text => Properties.Resources.FontCaseAllCapsCommandText;

    /// <summary>
    /// Gets the text to use as the tooltip title.
    /// </summary>
    public override string ToolTipTitle => string.Empty;

    /// <see cref="CommandBase.OnExecute(object[])"/>
    protected override void OnExecute(params object[] values)
    {
        // Focus is moved back to the notes pane when needed, so the change targets the text the
        // user was editing.
        Stage.ReFocusNotesPaneIfNeeded();

        using (UndoManager.BeginUndoGrouping(Properties.Resources.FontCaseAllCapsCommandTransactionName))
        {
            // Toggle AllCaps if it is already applied
            FormatterContext.CapitalizationType = FormatterContext.CapitalizationType == CapitalizationType.AllCaps ? CapitalizationType.None : CapitalizationType.AllCaps;
        }
    }

    /// <see cref="CommandBase.OnUpdate()"/>
    protected override void OnUpdate()
    {
        Enabled = true;
        Visible = true;
        // The button shows as checked only while the selection's capitalization type is exactly
        // AllCaps.
        Checked = FormatterContext.CapitalizationType == CapitalizationType.AllCaps;
    }
}
