/*
 * Slide properties entry with an empty execute, refreshed on current-slide changes. It is always
 * visible, and enabled only when a project is open and a slide is current.
 */
using System.Windows.Forms;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

public sealed class SlidePropertiesCommand : BaseCommand {
    internal SlidePropertiesCommand() {
        Shortcut = Shortcut.None;
        Events = ProjectEvent.CurrentSlideChanged;
        Image = StockResources.GetSharedImage(StockImages.SlideProperties);
    }

    public override string Text => Properties.Resources.SlidePropertiesCommandText;

    public override string ToolTipTitle => Properties.Resources.SlideProperties;

    protected override void OnExecute(params object[] values) {

    }

    protected override void OnUpdate() {
        Enabled = HasProject && ProjectProvider.CurrentSlide is not null;
        Visible = true;
    }

}
