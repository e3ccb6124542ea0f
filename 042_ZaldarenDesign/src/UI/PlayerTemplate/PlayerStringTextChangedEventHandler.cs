/*
 * Handler signature for events that carry PlayerStringTextChangedEventArgs.
 */
namespace Zaldaren.Design.UI.PlayerTemplate
{
    public delegate void PlayerStringTextChangedEventHandler(object sender, PlayerStringTextChangedEventArgs e);
}
