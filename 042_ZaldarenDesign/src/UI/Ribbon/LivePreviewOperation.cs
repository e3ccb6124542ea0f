/*
 * Handler signature for events that carry LivePreviewEventArgs.
 */
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design.UI.Ribbon
{
    public delegate void LivePreviewEventHandler(object sender, LivePreviewEventArgs e);
}
