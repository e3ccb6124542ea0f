/*
 * Closes the current slide tab on Ctrl+W. When the 360-degree media editor view is active, it
 * awaits closing that editor instead. As with closing other tabs, activeChanged is false only for
 * a context menu item.
 */
namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Windows.Forms;

[Command("CloseTab")]
public class CloseTabCommand : AsyncBaseCommand
{
    protected CloseTabCommand()
    {
        this.Shortcut = Shortcut.CtrlW;
    }

    public override string Text => Resources.CloseTabCommandText;

    public override string ToolTipTitle => Resources.CloseTabCommandToolTipTitle;

    protected override async Task OnExecuteAsync(params object[] values)
    {
        if (View == Views.ThreeSixtyDegreeMediaEditor)
        {
            await SlideView!.ThreeSixtyDegreeMediaEditor.CloseAsync().ConfigureAwait(true);
        }
        else
        {
            var activeChanged = this.Context is not CommandContextMenuStripItem;
            MainForm?.CloseSlidePage(activeChanged);
        }
    }

    protected override void OnUpdate()
    {
        this.Visible = true;
        // The command is enabled only in slide view.
        this.Enabled = View == Views.Slide;
    }
}
