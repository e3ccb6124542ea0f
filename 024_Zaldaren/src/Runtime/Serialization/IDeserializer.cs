namespace Zaldaren.Runtime.Serialization
{
    /// <summary>
    /// A deserializer
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <seealso cref="Zaldaren.Runtime.Serialization.ISerializationSubFactory{T}" />
    public interface IDeserializer<out T>
    {
        /// <summary>
        /// Deserializes the specified instance context.
        /// </summary>
        /// <param name="deserializationContext">The instance context.</param>
        /// <returns></returns>
        T Deserialize(IDeserializationContext deserializationContext);

        /// <summary>
        /// Deserializes the specified instance context.
        /// </summary>
        /// <param name="deserializationContext">The instance context.</param>
        /// <returns></returns>
        T Deserialize(IXDeserializationContext deserializationContext);
    }
}
