/*
 * Writes a source object to either a keyed or an XML serialization context.
 */
namespace Zaldaren.Runtime.Serialization
{
    public interface ISerializer<in T>
    {
        void Serialize(T source, ISerializationContext serializationContext);
        void Serialize(T source, IXSerializationContext serializationContext);
    }
}
