/*
 * Reason a gallery loads its items, passed to IGalleryContext.CreateItems; None is the default.
 */
namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    public enum GalleryLoadReason
    {
        None,
        Gallery,
        Popup
    }
}
