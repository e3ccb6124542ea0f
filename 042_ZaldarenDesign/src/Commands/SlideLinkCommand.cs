/*
 * Slide link entry with an empty execute, refreshed on current-slide changes.
 */
using Zaldaren.Windows.Forms;
using System.Windows.Forms;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

public sealed class SlideLinkCommand : BaseCommand {

    internal SlideLinkCommand() {
        Shortcut = Shortcut.None;
        Image = StockResources.GetSharedImage(StockImages.Link);
        Events = ProjectEvent.CurrentSlideChanged;
    }

    public override string Text => Properties.Resources.SlideLinkCommandText;

    public override string ToolTipTitle => Properties.Resources.Link;

    protected override void OnExecute(params object[] values) {

    }

    protected override void OnUpdate() {
        Enabled = HasProject && View == Views.Slide && ProjectProvider.CurrentSlide is not null;
        // Visibility mirrors Enabled, so the entry is hidden outside slide view or when there is
        // no project or current slide.
        Visible = Enabled;
    }

}
