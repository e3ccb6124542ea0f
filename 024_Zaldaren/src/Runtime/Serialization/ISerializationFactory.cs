namespace Zaldaren.Runtime.Serialization
{
    /// <summary>
    /// A factory for both serializers and deserializers
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface ISerializationFactory<T>
    {
        /// <summary>
        /// Creates the deserializer.
        /// </summary>
        /// <returns></returns>
        IDeserializer<T> CreateDeserializer(IDeserializable deserializable);

        /// <summary>
        /// Creates the serializer.
        /// </summary>
        /// <returns></returns>
        ISerializer<T> CreateSerializer();
    }
}
