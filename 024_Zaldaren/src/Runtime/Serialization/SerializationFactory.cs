#nullable enable
namespace Zaldaren.Runtime.Serialization
{
    public sealed class SerializationFactory<T> : ISerializationFactory<T>
    {
        private readonly ISerializationSubFactory<T> serializationSubFactory;

        public SerializationFactory(ISerializationSubFactory<T> serializationSubFactory)
        {
            this.serializationSubFactory = serializationSubFactory;
        }

        /// <summary>
        /// Chosen per object, so one factory can hand out both the legacy and the current
        /// deserializer.
        /// </summary>
        public IDeserializer<T> CreateDeserializer(IDeserializable deserializable)
        {

            // We want this iteration to use the new system but a subset of types are still using the legacy deserializer
            // So we perform the equivalent of a runtime cast to offload this task to the subclass
            if (deserializable.UseLegacyDeserializer)
                return serializationSubFactory.CreateLegacyDeserializer();
            return serializationSubFactory.CreateDeserializer();
        }


        public ISerializer<T> CreateSerializer()
        {
            // Serializing always goes through the current serializer; there is no legacy path for
            // writing.
            return serializationSubFactory.CreateSerializer();
        }
    }
}
