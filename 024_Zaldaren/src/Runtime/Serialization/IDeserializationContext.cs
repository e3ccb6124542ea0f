namespace Zaldaren.Runtime.Serialization
{
    /// <summary>
    /// Read side of key-value storage, keyed by entry name. GetValue and GetString return the
    /// stored value directly. TryGetValue accepts value types only, so a missing entry can come
    /// back as null. That keeps it apart from a stored default: a stored int 0 yields 0, not null.
    /// </summary>
    public interface IDeserializationContext
    {
        /// <summary>
        /// Gets an object from the previously serialized context.
        /// </summary>
        /// <typeparam name="T">
        /// The expected type of the value.
        /// </typeparam>
        /// <param name="entryName">
        /// The entry name.
        /// </param>
        /// <returns>
        /// An object of type <c>T</c> stored under the name <paramref name="entryName" /> in storage.
        /// </returns>
        T GetValue<T>(string entryName);

        /// <summary>
        /// Gets a string from the previously serialized context.
        /// </summary>
        /// <param name="entryName">
        /// The entry name.
        /// </param>
        /// <returns>
        /// The string stored under the name <paramref name="entryName" /> in storage.
        /// </returns>
        string GetString(string entryName);

        /// <summary>
        /// Tries to get a value from the previously serialized context.
        /// </summary>
        /// <typeparam name="T">
        /// The expected type of the value.
        /// </typeparam>
        /// <param name="entryName">
        /// The entry name.
        /// </param>
        /// <returns>
        /// The value stored under the name <paramref name="entryName" />, or <c>null</c>.
        /// </returns>
        T? TryGetValue<T>(string entryName) where T : struct;
    }

    /// <summary>
    /// Representing another <see cref="IDeserializationContext"/>
    /// </summary>
    public interface IDeserializationStream
    {
        /// <summary>
        /// Gets the <see cref="System.Runtime.Serialization.StreamingContextStates"/> for this context.
        /// </summary>
        /// <value>
        /// The streaming context states.
        /// </value>
        System.Runtime.Serialization.StreamingContextStates StreamingContextStates { get; }
    }
}
