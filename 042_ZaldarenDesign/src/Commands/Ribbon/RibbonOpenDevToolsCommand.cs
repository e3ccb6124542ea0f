/*
 * Opens the developer tools of the preview view. The command listens for view, project and
 * preview-ready changes. It is enabled only with a project, in the Preview view, when the preview
 * is ready and its default commands are available.
 */
using Zaldaren.Windows.Forms;
using Zaldaren.Resources.Properties;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Commands;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Resources.Properties.Resources;

/// <summary>
/// A <see cref="ICommand"/> that opens preview dev tools.
/// </summary>
[CommandAttribute("779927CB-706C-47A0-B787-833820BCFD8F")]
public class RibbonOpenDevToolsCommand : BaseCommand
{
    /// <inheritdoc />
    public override string Text => Resources.Console;

    /// <inheritdoc />
    public override string ToolTipTitle => Resources.ConsoleToolTip;

    /// <inheritdoc />
    internal RibbonOpenDevToolsCommand()
    {
        // Plain assignment replaces any events set by the base class instead of adding to them.
        Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged | ProjectEvent.PreviewReadyChanged;
        Enabled = false;
        Visible = true;
        Image = StockResources.GetSharedImage(StockImages.ShowConsole);
    }

    /// <inheritdoc />
    protected override void OnExecute(params object[] values)
    {
        // OnUpdate enables the command only while PreviewView is non-null and ready.
        PreviewView.ShowDevTools();
    }

    /// <inheritdoc />
    protected override void OnUpdate()
    {
        // `is true` turns a null PreviewView into false, so the command is disabled rather than
        // throwing.
        Enabled = HasProject && View == Views.Preview && PreviewView?.Ready is true && PreviewView?.AreDefaultCommandsAvailable is true;
        Visible = true;
    }

}
