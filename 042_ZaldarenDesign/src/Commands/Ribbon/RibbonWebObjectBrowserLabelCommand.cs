/*
 * Label-style ribbon command for the browser section. It does nothing when run and stays visible.
 * It is enabled only when a project is open and the selected web object opens in a new browser
 * window.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Enums;
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RibbonWebObjectBrowserLabelCommand : BaseCommand
{
    internal RibbonWebObjectBrowserLabelCommand()
    {
        // Refreshed on project, slide and selection changes, each of which can change the selected
        // web object.
        Events = ProjectEvent.CurrentProjectChanged |
                 ProjectEvent.CurrentSlideChanged |
                 ProjectEvent.ShapeSelectionChanged;

        // Starts disabled until the first update decides.
        Enabled = false;
        Visible = true;
    }

    public override string Text => Resources.Browser;

    public override string ToolTipTitle => string.Empty;

    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = HasProject && FormatterContext.WebObject is not null && FormatterContext.WebObject.VideoDisplayMode == VideoDisplayMode.InNewBrowserWindow;
    }
}
