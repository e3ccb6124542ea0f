/*
 * Delegate for events reporting a change of an item's owner.
 */
namespace Zaldaren.Collections
{
    public delegate void OwnerChangeEventHandler(object sender, OwnerChangeEventArgs e);
}
