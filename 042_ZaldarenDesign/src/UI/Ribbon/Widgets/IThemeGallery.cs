/*
 * Receives a chosen theme thumbnail together with the reason for the selection.
 */
namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    public interface IThemeGallery
    {
        void NotifyThemeSelected(IThemeThumbnail theme, ThemeSelectionReason reason);
    }

}
