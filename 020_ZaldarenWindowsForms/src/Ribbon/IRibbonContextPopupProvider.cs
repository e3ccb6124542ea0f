/*
 * Exposes a RibbonContextPopup through a single read-only property.
 */
namespace Zaldaren.Windows.Forms.Ribbon
{
    public interface IRibbonContextPopupProvider
    {
        RibbonContextPopup ContextPopup { get; }
    }
}
