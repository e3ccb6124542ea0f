/*
 * Exposes a string Key for items kept in a keyed collection.
 */
namespace Zaldaren.Bridgewater.Serialization.Json
{
    interface IKeyedCollectionItem
    {
        string Key { get; }
    }
}
