namespace Zaldaren.Runtime.Serialization
{
    /// <summary>
    /// A type factory for Serialization that can be registered in the IoC container
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface ISerializationSubFactory<T>
    {
        /// <summary>
        /// Creates the serializer.
        /// </summary>
        /// <returns></returns>
        ISerializer<T> CreateSerializer();

        /// <summary>
        /// Creates the deserializer.
        /// </summary>
        /// <returns></returns>
        IDeserializer<T> CreateDeserializer();

        /// <summary>
        /// Creates the legacy deserializer.
        /// </summary>
        /// <returns></returns>
        IDeserializer<T> CreateLegacyDeserializer();
    }
}
