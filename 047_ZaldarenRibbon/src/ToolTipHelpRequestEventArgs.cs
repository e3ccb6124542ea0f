using System;

namespace Zaldaren.Ribbon;

/// <summary>
/// Provides data for a tooltip help request.
/// </summary>
public class ToolTipHelpRequestEventArgs : EventArgs {
    private ToolTips.SuperToolTip tooltip;

    internal ToolTipHelpRequestEventArgs(ToolTips.SuperToolTip tooltip) {
        this.tooltip = tooltip;
    }

    /// <summary>
    /// Gets the <see cref="ToolTips.SuperToolTip"/> being displayed.
    /// </summary>
    public ToolTips.SuperToolTip ToolTip {
        get {
            return tooltip;
        }
    }
}
