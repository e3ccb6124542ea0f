namespace Zaldaren.ScreenRecorder.Model
{
    using MessagePack;
    using MessagePack.Resolvers;

    /// <summary>
    /// The MessagePack options of the session pipe. The session's messages are plain classes without
    /// MessagePack attributes, so their members are written by name.
    /// </summary>
    public static class ScreenRecorder2MessagePackDefaults
    {
        public static MessagePackSerializerOptions SerializerOptions { get; } =
            MessagePackSerializerOptions.Standard.WithResolver(ContractlessStandardResolver.Instance);
    }
}
