using MessagePack;
using MessagePack.Resolvers;

namespace ElbeLia.Agent
{
    /// <summary>
    /// Shared MessagePack-CSharp serializer configuration for the authoring agent contracts.
    /// </summary>
    public static class AuthoringAgentMessagePackDefaults
    {
        /// <summary>
        /// Standard MessagePack-CSharp options: binary (compact) format with the
        /// built-in resolver. Use <c>MessagePackSerializer.Serialize(value, SerializerOptions)</c>
        /// and <c>MessagePackSerializer.Deserialize&lt;T&gt;(bytes, SerializerOptions)</c>.
        /// </summary>
        public static MessagePackSerializerOptions SerializerOptions { get; } =
            MessagePackSerializerOptions.Standard.WithResolver(StandardResolver.Instance);
    }
}
