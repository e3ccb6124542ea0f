using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms;

/// <summary>
/// ToolTip that can be shown on demand for a control (<see cref="Activate"/>) and hidden again
/// without naming the window (<see cref="Hide"/>).
/// </summary>
public class ToolTipEx : ToolTip, IToolTipProvider
{
    private Control control;
    private bool showingAtOffset;

    public ToolTipEx()
    {
        Popup += OnPopupAtOffset;
    }

    /// <summary>A tool tip disposed with the container (a form's components).</summary>
    public ToolTipEx(System.ComponentModel.IContainer container) : base(container)
    {
        Popup += OnPopupAtOffset;
    }

    /// <summary>
    /// Where the tip shows, measured from the pointer; the default (empty) leaves it where Windows
    /// puts it.
    /// </summary>
    public Point Offset { get; set; }

    /// <summary>
    /// With an offset set, the automatic popup is cancelled and the tip is shown again at the
    /// pointer plus the offset (that second popup passes).
    /// </summary>
    private void OnPopupAtOffset(object sender, PopupEventArgs e)
    {
        if (showingAtOffset)
        {
            showingAtOffset = false;
            return;
        }

        if (Offset.IsEmpty || e.AssociatedControl == null)
            return;

        e.Cancel = true;
        var position = e.AssociatedControl.PointToClient(Cursor.Position);
        position.Offset(Offset);
        showingAtOffset = true;
        Show(GetToolTip(e.AssociatedControl), e.AssociatedControl, position, AutoPopDelay);
    }

    /// <summary>
    /// Sets the text as the base does and remembers the control, which Hide acts on.
    /// </summary>
    public new void SetToolTip(Control control, string caption)
    {
        base.SetToolTip(control, caption);
        this.control = control;
    }

    void IToolTipProvider.SetToolTip(Control control, string toolTip, bool showF1) => SetToolTip(control, toolTip);

    void IToolTipProvider.SetToolTipMaxWidth(int width)
    {
    }

    /// <summary>
    /// Shows the control's tooltip text at once, just below the control, for AutoPopDelay milliseconds.
    /// </summary>
    public void Activate(Control control)
    {
        this.control = control;
        Show(GetToolTip(control), control, 0, control.Height, AutoPopDelay);
    }

    /// <summary>
    /// Hides the tooltip from the control it was last set or shown for.
    /// </summary>
    public void Hide()
    {
        if (control != null)
            Hide(control);
    }
}
