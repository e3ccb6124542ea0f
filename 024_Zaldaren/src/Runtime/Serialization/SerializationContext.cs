/*
 * Adapts a SerializationInfo to ISerializationContext, so each added entry is recorded under the
 * static type T rather than the value's runtime type.
 */
#nullable enable
using System.Runtime.Serialization;

namespace Zaldaren.Runtime.Serialization
{
    public sealed class SerializationContext : ISerializationContext
    {
        private readonly SerializationInfo serializationInfo;

        public SerializationContext(SerializationInfo serializationInfo)
        {
            this.serializationInfo = serializationInfo;
        }

        public void AddValue<T>(string entryName, T value)
        {
            serializationInfo.AddValue(entryName, value!, typeof(T));
        }
    }
}
