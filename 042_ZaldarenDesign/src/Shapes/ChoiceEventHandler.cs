/*
 * Delegate signature for choice events that carry ChoiceEventArgs.
 */
namespace Zaldaren.Design.Shapes
{
    public delegate void ChoiceEventHandler(object sender, ChoiceEventArgs e);
}
