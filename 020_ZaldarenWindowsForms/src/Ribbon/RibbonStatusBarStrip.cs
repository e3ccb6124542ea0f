/*
 * Sealed status bar strip for the ribbon that adds nothing to the StatusBarStrip base.
 */
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers.Strips;
using Zaldaren.Ribbon.Rendering;

using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms.Ribbon
{
    public sealed class RibbonStatusBarStrip : StatusBarStrip
    {
    }
}
