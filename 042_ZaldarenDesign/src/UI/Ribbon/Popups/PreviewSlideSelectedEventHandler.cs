/*
 * Handler signature for events that carry PreviewSlideSelectedEventArgs.
 */
namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public delegate void PreviewSlideSelectedEventHandler(object sender, PreviewSlideSelectedEventArgs e);
}
