/*
 * Handler signature for events that carry UpdateContextEventArgs.
 */
namespace Zaldaren.Design.UI.Ribbon
{
    public delegate void UpdateContextEventHandler(object sender, UpdateContextEventArgs e);

}
