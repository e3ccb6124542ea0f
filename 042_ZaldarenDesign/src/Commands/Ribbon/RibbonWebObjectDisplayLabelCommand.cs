/*
 * Label-style ribbon command for the display section that does nothing when run. It stays visible
 * and is enabled whenever a project is open and a web object is selected, whatever its display
 * mode.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Enums;
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RibbonWebObjectDisplayLabelCommand : BaseCommand
{
    internal RibbonWebObjectDisplayLabelCommand()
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

    public override string Text => Resources.Display;

    public override string ToolTipTitle => string.Empty;

    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = HasProject && FormatterContext.WebObject is not null;
    }
}
