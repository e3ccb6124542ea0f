/*
 * Decreases the indent of the current paragraph through FormatterContext inside one undo group,
 * after refocusing the notes pane if needed. OnUpdate keeps the base enablement only while the
 * indent level is above zero.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// A <see cref="ICommand"/> that decreases the indentation for the current paragraph.
/// </summary>
[Command("6F064FEC-BBDD-450D-98D5-42837EE79858")]
public class RibbonParagraphDecreaseIndentCommand : RibbonFontBaseCommand
{
    /// <inheritdoc />
    protected internal RibbonParagraphDecreaseIndentCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.DecreaseIndent16);
        QuickAccessKey = "AO";
    }

    /// <inheritdoc />
    public override string ToolTipTitle => Resources.RibbonParagraphDecreaseIndentCommandToolTipTitle;

    /// <inheritdoc />
    protected override void OnExecute(params object[] values)
    {
        // Refocusing happens before the undo group opens and before the indent changes.
        Stage.ReFocusNotesPaneIfNeeded();

        using (UndoManager.BeginUndoGrouping(Resources.RibbonParagraphDecreaseIndentCommandTransactionName))
        {
            FormatterContext.DecreaseIndent();
        }
    }

    /// <inheritdoc />
    protected override void OnUpdate()
    {
        base.OnUpdate();
        // A null IndentLevel counts as 1 and keeps the button enabled; a level of 0 disables it,
        // e.g. level 2 stays enabled and level 0 does not.
        Enabled = Enabled && FormatterContext.IndentLevel.GetValueOrDefault(1) > 0;
    }
}
