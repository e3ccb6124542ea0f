namespace Zaldaren.Runtime.Serialization
{
    /// <summary>
    /// Lets a serialization factory choose between the current and legacy deserializers.
    /// </summary>
    public interface IDeserializable
    {
        /// <summary>
        /// Gets a value indicating whether [use legacy deserializer].
        /// </summary>
        /// <value><c>true</c> if [use legacy deserializer]; otherwise, <c>false</c>.</value>
        bool UseLegacyDeserializer { get; }
    }
}
