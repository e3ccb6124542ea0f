using System.Drawing;
using Zaldaren.Windows.Forms.Controls;
using Zaldaren.Windows.Forms.Metro;

namespace ElbeLia.Forms
{
    /// <summary>
    /// Provides a ClosablePinnableBottomTabControl bang tab control.
    /// 
    /// This must match ClosablePinnableBottomTabPanel
    /// </summary>
    internal sealed class ClosablePinnableBottomTabControl : FloatableTabControl
    {
        protected override Color TabStripBackgroundColor => MetroTheme.ColorTable.WindowTitleColor;
        /// <summary>
        /// The close button offset is fixed at 58 pixels and has to agree with the button spacing
        /// in ClosablePinnableBottomTabPanel.
        /// </summary>
        protected override int CloseButtonLeft => 58; //Must match ClosablePinnableBottomTabPanel
    }
}
