/*
 * Delegate for events that carry CompoundEventArgs.
 */
namespace Zaldaren.Design.Controls
{
    public delegate void CompoundEventHandler(object sender, CompoundEventArgs e);
}
