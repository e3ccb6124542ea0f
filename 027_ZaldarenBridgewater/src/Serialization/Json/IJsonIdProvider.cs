/*
 * Declares GenerateUniqueId, which returns an id as an unsigned 32-bit integer.
 */
namespace Zaldaren.Bridgewater.Serialization.Json
{
    interface IJsonIdProvider
    {
        uint GenerateUniqueId();
    }
}
