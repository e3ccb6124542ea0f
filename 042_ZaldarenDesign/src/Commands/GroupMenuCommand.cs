/*
 * Menu entry for the grouping actions. It is visible whenever any shape is selected, and enabled
 * only if at least one of the commands looked up as "Group", "Ungroup" or "Regroup" is currently
 * enabled.
 */
using System.Windows.Forms;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public class GroupMenuCommand : BaseCommand
{
    /// <summary>
    /// The protected constructor means only subclasses can create this command.
    /// </summary>
    protected GroupMenuCommand()
    {
        Shortcut = Shortcut.None;
        Image = StockResources.GetSharedImage(StockImages.Group);
    }

    public override string Text => Resources.GroupMenuCommandText;

    public override string ToolTipTitle => string.Empty;

    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
        Visible = FormatterContext.Shapes.Count > 0;

        Enabled = Visible && (Command.GetCommand("Group")!.Enabled || Command.GetCommand("Ungroup")!.Enabled ||
                              Command.GetCommand("Regroup")!.Enabled);
    }
}
