/*
 * Handler signature for events that carry WeightEventArgs.
 */
namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public delegate void WeightEventHandler(object sender, WeightEventArgs e);
}
