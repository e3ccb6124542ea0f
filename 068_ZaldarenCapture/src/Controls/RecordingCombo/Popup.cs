namespace Zaldaren.Capture.Controls.RecordingCombo;

using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The drop-down of the recording combo: a tool strip drop-down that hosts one control (the
/// options list) and opens above the control that shows it. The animations are kept as chosen;
/// the drop-down here appears and hides at once.
/// </summary>
public sealed class Popup : ToolStripDropDown
{
    private readonly Control owner;

    public Popup(Control owner, Control content)
    {
        this.owner = owner;
        AutoSize = false;
        DoubleBuffered = true;
        ResizeRedraw = true;
        Padding = Padding.Empty;
        Margin = Padding.Empty;
        content.Location = Point.Empty;
        content.Dock = DockStyle.Fill;
        var host = new ToolStripControlHost(content)
        {
            AutoSize = false,
            Margin = Padding.Empty,
            Padding = Padding.Empty,
        };
        Items.Add(host);
        Size = content.Size;
    }

    public PopupAnimations ShowingAnimation { get; set; }

    public PopupAnimations HidingAnimation { get; set; }

    /// <summary>Shows the drop-down with its bottom on the top of the control, aligned left.</summary>
    public void Show(Control control)
    {
        Show(control, new Point(0, -Height));
    }

    protected override void OnSizeChanged(System.EventArgs e)
    {
        base.OnSizeChanged(e);
        if (Items.Count > 0)
            Items[0].Size = Size;
    }
}
