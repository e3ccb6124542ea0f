/*
 * Icon-only learn-more label whose click pops up a tool tip with the given text instead of sending
 * a help message; it keeps the default cursor.
 */
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Metro;

public class MetroLearnMoreTooltip : MetroLearnMoreLabel
{
    private readonly ToolTipEx tooltip;

    public MetroLearnMoreTooltip(string tooltiptext)
    {
        // Empty text shrinks the label to the icon margin through the base Text setter.
        base.Text = string.Empty;
        this.tooltip = new ToolTipEx {AutoPopDelay = 20000, InitialDelay = 0, ReshowDelay = 0};
        this.tooltip.SetToolTip(this, tooltiptext);
    }

    protected override void OnClick(System.EventArgs e)
    {
        // Base OnClick is not called, so neither Click handlers nor the WM_HELP message run.
        tooltip.Activate(this);
    }

    protected override void UpdateCursor()
    {
        Cursor = Cursors.Default;
    }
}
