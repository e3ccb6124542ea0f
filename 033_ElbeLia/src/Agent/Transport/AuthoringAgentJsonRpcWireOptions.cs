using StreamJsonRpc;

namespace ElbeLia.Agent.Transport;

/// <summary>
/// JSON-RPC method and notification names for the authoring agent (implementation assembly: <c>ElbeLia.Core</c>).
/// </summary>
internal static class AuthoringAgentJsonRpcWireOptions
{
    /// <summary>
    /// The full type name of the contract prefixes every wire name, so renaming or moving the
    /// interface changes the names clients must call.
    /// </summary>
    static string Map(string name) => $"{typeof(IAuthoringAgentSession)}_{name}";

    /// <summary>JSON-RPC wire names use <c>{Contract}_{Method}</c> (without PascalCase splitting).</summary>
    public static JsonRpcTargetOptions ForSessionTarget { get; } = new()
    {
        MethodNameTransform = Map,
        EventNameTransform = Map
    };
}
