/*
 * Lets an implementer be handed an IJsonObjectConverter through SetItemConverter.
 */
namespace Zaldaren.Bridgewater.Serialization.Json.Converters
{
    interface IJsonArrayConverter
    {
        void SetItemConverter(IJsonObjectConverter converter);
    }
}
