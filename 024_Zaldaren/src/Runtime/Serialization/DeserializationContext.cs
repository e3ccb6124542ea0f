using System.Runtime.Serialization;

namespace Zaldaren.Runtime.Serialization
{
    /// <summary>
    /// The context of a binary (ISerializable) load: the kind of stream it comes from, and the
    /// values of the object's serialization info when it was made over one.
    /// </summary>
    public sealed class DeserializationContext : IDeserializationContext, IDeserializationStream
    {
        private readonly SerializationInfo info;

        public DeserializationContext(StreamingContextStates streamingContextStates)
        {
            StreamingContextStates = streamingContextStates;
        }

        public DeserializationContext(SerializationInfo info)
            : this(System.Runtime.Serialization.StreamingContextStates.Other)
        {
            this.info = info;
        }

        public StreamingContextStates StreamingContextStates { get; }

        /// <summary>The value of the entry; default when there is no info.</summary>
        public T GetValue<T>(string entryName) => info == null ? default : (T)info.GetValue(entryName, typeof(T));

        public string GetString(string entryName) => info?.GetString(entryName);

        /// <summary>The value of the entry, or null when there is no such entry.</summary>
        public T? TryGetValue<T>(string entryName) where T : struct
        {
            if (info == null)
            {
                return null;
            }

            foreach (SerializationEntry entry in info)
            {
                if (entry.Name == entryName && entry.Value is T value)
                {
                    return value;
                }
            }

            return null;
        }
    }
}
