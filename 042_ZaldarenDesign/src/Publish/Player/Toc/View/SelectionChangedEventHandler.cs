/*
 * Delegate signature for selection-change events that carry SelectionChangedEventArgs.
 */
namespace Zaldaren.Design.Publish.Player.Toc.View
{
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs args);
}
