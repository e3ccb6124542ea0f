/*
 * Switches to slide view when a project is open. Update keeps the entry enabled when there is a
 * current slide and visible while editing or in slide or master view.
 */
using System.Windows.Forms;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

public sealed class SlideShortcutCommand : BaseCommand {

    internal SlideShortcutCommand() {
        Shortcut = Shortcut.None;
        Image = null;
        Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;

        Visible = false;
        Enabled = false;
        // This later assignment replaces the null image set above.
        Image = StockResources.GetSharedImage(StockImages.Slide);
    }

    public override string Text => string.Empty;

    public override string ToolTipTitle => Resources.Properties.Resources.Slide;

    protected override void OnExecute(params object[] values) {
        if (HasProject) {
            View = Views.Slide;
        }
    }

    protected override void OnUpdate() {
        Enabled = HasProject && ProjectProvider.CurrentSlide is not null;
        Visible = EditingProject || View is Views.Slide or Views.Master;
        // Checked is true only in slide view, marking it as the active view.
        Checked = View == Views.Slide;
    }
}
