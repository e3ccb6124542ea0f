using System.Windows.Forms;

namespace Zaldaren.Windows.Forms;

/// <summary>
/// The toolkit's tooltip provider, which the program sets as <see cref="ZaldarenApplication.ToolTipProvider"/>
/// at start: one <see cref="ToolTipEx"/> serves every control. The F1 flag is not kept (no F1 help
/// is wired to the tooltips here), and the tooltip sizes itself to its text.
/// </summary>
public sealed class DefaultToolTipProvider : IToolTipProvider
{
    private readonly ToolTipEx toolTip = new ToolTipEx();

    public void SetToolTip(Control control, string toolTip, bool showF1) => this.toolTip.SetToolTip(control, toolTip);

    public void Activate(Control control) => toolTip.Activate(control);

    public void Hide() => toolTip.Hide();

    public void SetToolTipMaxWidth(int width)
    {
    }
}
