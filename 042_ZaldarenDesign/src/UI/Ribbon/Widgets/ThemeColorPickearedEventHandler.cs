/*
 * Handler signature for events that carry ThemeColorPickedEventArgs.
 */
using Zaldaren.Drawing;
using Zaldaren.Design.UI.Ribbon.Widgets;

namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    public delegate void ThemeColorPickedEventHandler(object sender, ThemeColorPickedEventArgs e);
}
