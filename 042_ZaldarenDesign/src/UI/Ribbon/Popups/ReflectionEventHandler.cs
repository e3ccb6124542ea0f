/*
 * Handler signature for events that carry ReflectionEventArgs.
 */
namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public delegate void ReflectionEventHandler(object sender, ReflectionEventArgs e);
}
