/*
 * Increases the indent of the current paragraph through FormatterContext inside one undo group,
 * after refocusing the notes pane if needed.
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
/// A <see cref="ICommand"/> that increases the indentation for the current paragraph.
/// </summary>
[Command("DA2A2289-045F-4B9F-B069-FF67E7E967CA")]
public class RibbonParagraphIncreaseIndentCommand : RibbonFontBaseCommand
{
    /// <inheritdoc />
    protected internal RibbonParagraphIncreaseIndentCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.IncreaseIndent16);
        QuickAccessKey = "AI";
    }

    /// <inheritdoc />
    public override string ToolTipTitle => Resources.RibbonParagraphIncreaseIndentCommandToolTipTitle;

    /// <inheritdoc />
    protected override void OnExecute(params object[] values)
    {
        Stage.ReFocusNotesPaneIfNeeded();

        using (UndoManager.BeginUndoGrouping(Resources.RibbonParagraphIncreaseIndentCommandTransactionName))
        {
            // There is no OnUpdate override and no upper-limit check here, so enablement comes
            // only from the base font command.
            FormatterContext.IncreaseIndent();
        }
    }
}
