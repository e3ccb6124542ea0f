/*
 * Exposes a nested object together with the name of its property.
 */
namespace Zaldaren.Bridgewater.Serialization.Json
{
    interface INestedItemParent
    {
        object NestedItem { get; }

        string NestedItemPropertyName { get; }
    }
}
