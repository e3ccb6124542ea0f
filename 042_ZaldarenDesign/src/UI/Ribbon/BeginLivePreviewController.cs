/*
 * Handler signature for events that carry ShapeLivePreviewEventArgs.
 */
namespace Zaldaren.Design.UI.Ribbon
{
    public delegate void BeginLivePreviewEventHandler(object sender, ShapeLivePreviewEventArgs e);
}
