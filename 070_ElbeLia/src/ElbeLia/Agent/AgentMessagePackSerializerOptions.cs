using MessagePack;
using MessagePack.Formatters;
using MessagePack.Resolvers;

namespace ElbeLia.Agent;

/// <summary>Explicit factory for assemblies that cannot reference the consuming assembly's generated resolver.</summary>
public static class StorylineAgentMessagePackSerializer
{
    /// <summary>
    /// Goes through CreateOptions on every access. That returns the library's contractless options
    /// instance, so all callers share it.
    /// </summary>
    public static MessagePackSerializerOptions Options => CreateOptions();

    /// <summary>Default <see cref="MessagePackSerializerOptions"/> for agent DTOs. Inert contracts assembly cannot carry <see cref="MessagePack.MessagePackFormatterAttribute"/>; consumers use generated resolver from the app assembly.</summary>
    public static MessagePackSerializerOptions CreateOptions()
    {
        return ContractlessStandardResolver.Options;
    }
}

/// <summary>
/// Consumer-app resolver glue. Generated in-place resolvers are scanned per assembly,
/// so contracts-owned resolvers would not be reachable without an explicit app shim.
/// </summary>
public static class StorylineAgentMessagePackAppResolver
{
    /// <summary>
    /// Resolver order matters here. The generated resolver answers first, and any type it returns
    /// null for falls back to the contractless resolver.
    /// </summary>
    public static MessagePackSerializerOptions CreateOptions()
    {
        return MessagePackSerializerOptions.Standard
            .WithResolver(CompositeResolver.Create(
                AgentGeneratedMessagePackResolver.Instance,
                ContractlessStandardResolver.Instance));
    }
}
