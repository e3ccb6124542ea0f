using System.Windows.Forms;

namespace Zaldaren.Windows.Forms;

/// <summary>
/// ToolTip that can be shown on demand for a control (<see cref="Activate"/>) and hidden again
/// without naming the window (<see cref="Hide"/>).
/// </summary>
public class ToolTipEx : ToolTip, IToolTipProvider
{
    private Control control;

    public ToolTipEx()
    {
    }

    /// <summary>A tool tip disposed with the container (a form's components).</summary>
    public ToolTipEx(System.ComponentModel.IContainer container) : base(container)
    {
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
