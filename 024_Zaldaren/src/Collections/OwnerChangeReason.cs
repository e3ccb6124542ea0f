/*
 * Reasons an item's owner changes, passed to the owner-change notifications.
 */
namespace Zaldaren.Collections
{
    public enum OwnerChangeReason { Unknown, Deserialized, None, Remove, Move, TryingToAddShape, Deserialize, Copy, Construction, Detached }
}
