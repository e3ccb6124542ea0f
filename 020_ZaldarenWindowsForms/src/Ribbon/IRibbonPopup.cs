/*
 * Ribbon popup with a host widget and a hide operation.
 */
using Zaldaren.Ribbon.Items;

namespace Zaldaren.Windows.Forms.Ribbon
{
    public interface IRibbonPopup
    {
        WidgetBase Host { get; }
        void HidePopup();
    }
}
