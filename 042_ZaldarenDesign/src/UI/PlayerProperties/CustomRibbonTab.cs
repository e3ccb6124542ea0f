/*
 * Ribbon tab that can receive focus through the Tab key.
 */
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.PlayerProperties
{
    public sealed class CustomRibbonTab : RibbonTab
    {
        public CustomRibbonTab(CustomRibbon ribbon) : base(ribbon)
        {
            TabStop = true;
        }
    }
}
