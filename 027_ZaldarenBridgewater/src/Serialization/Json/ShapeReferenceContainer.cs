/*
 * Holds the shape id that CreateReflectionJsonCommand uses for its href and mask ids.
 */
namespace Zaldaren.Bridgewater.Serialization.Json
{
    internal sealed class ShapeReferenceContainer
    {
        public string ShapeId { get; set; }
    }
}
