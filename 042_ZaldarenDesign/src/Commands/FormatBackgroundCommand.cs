/*
 * Opens the format-background panel for the current slide. The command is enabled, and shown, only
 * while a project is open with a current slide, nothing is selected on that slide and no shape is
 * being edited. Executing with no current slide does nothing.
 */
using Zaldaren.Design.Toolbox;
using System.Windows.Forms;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Shows the format background panel on the toolbox
/// </summary>
public class FormatBackgroundCommand : BaseCommand
{
    internal FormatBackgroundCommand()
    {
        Shortcut = Shortcut.None;
        Events = ProjectEvent.None;
        Image = StockResources.GetSharedImage(StockImages.DesignBrush);
    }

    public override string Text => Resources.FormatBackgroundCommandText;

    public override string ToolTipTitle => Resources.FormatBackground;

    protected override void OnExecute(params object[] values)
    {
        if (ProjectProvider.CurrentSlide is null)
        {
            return;
        }

        FormatBackground.Show();
    }

    protected override void OnUpdate()
    {
        Enabled = HasProject && ProjectProvider.CurrentSlide is not null &&
                  ProjectProvider.CurrentSlideBase.SelectedShapes.Count is 0 && !EditingShapeState;

        // Visibility follows Enabled, so the command disappears rather than appearing greyed out.
        Visible = Enabled;

    }
}
