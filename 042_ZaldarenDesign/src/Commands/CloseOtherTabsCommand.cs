/*
 * Closes all tabs but one in the main form. activeChanged is false when the command comes from a
 * context menu item and true otherwise. The same flag drives both execution and the CanCloseTabs
 * check, so the enabled state matches what execution will do.
 */
namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Windows.Forms;

[Command("CloseOtherTabs")]
public sealed class CloseOtherTabsCommand : BaseCommand
{
    private CloseOtherTabsCommand()
    {
        this.Shortcut = Shortcut.None;
    }

    public override string Text => Resources.CloseOtherTabsCommandText;

    public override string ToolTipTitle => string.Empty;

    protected override void OnExecute(params object[] values)
    {
        bool activeChanged = this.Context is not CommandContextMenuStripItem;
        MainForm?.CloseOtherPages(activeChanged);
    }

    protected override void OnUpdate()
    {
        this.Visible = true;

        bool activeChanged = this.Context is not CommandContextMenuStripItem;
        this.Enabled = MainForm is not null && MainForm.CanCloseTabs(activeChanged);
    }
}
