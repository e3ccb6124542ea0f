/*
 * Slide audio ribbon entry with an empty execute that owns a lazily created popup. It is enabled
 * only with an open project and a current slide, and visible in design-frame and slide views.
 */
using Zaldaren.Windows.Forms;
using System.Windows.Forms;
using Zaldaren.Resources;
using Zaldaren.Design.UI;

namespace Zaldaren.Design.Commands;

public sealed class SlideAudioCommand : BaseCommand, IPopup {
    private Popup popup;

    internal SlideAudioCommand() {
        Shortcut = Shortcut.None;
        Image = StockResources.GetSharedImage(StockImages.Speaker);
        Events = ProjectEvent.CurrentSlideChanged;
    }

    public override string Text => Properties.Resources.SlideAudioCommandText;

    public override string ToolTipTitle => Properties.Resources.SlideAudio;

    protected override void OnExecute(params object[] values) {

    }

    protected override void OnUpdate() {
        Enabled = HasProject && ProjectProvider.CurrentSlide is not null;
        Visible = View is ViewType.DesignFrame or Views.Slide;
    }

    protected override void Dispose(bool disposing) {
        // Clearing the field lets a later Popup access build a fresh instance instead of returning
        // a disposed one.
        if (disposing && popup is not null) {
            popup.Dispose();
            popup = null;
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The popup is created on first access and reused afterwards.
    /// </summary>
    public Popup Popup => popup ??= new Popup();

}
