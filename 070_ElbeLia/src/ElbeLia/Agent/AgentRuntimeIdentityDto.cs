/*
 * Describes the running process (its id, executable path and three version strings) as a
 * MessagePack map keyed by property name; any of the strings may be null.
 */
using MessagePack;

namespace ElbeLia.Agent;

[MessagePackObject(true)]
public sealed class AgentRuntimeIdentityDto : OpaqueOutboundDto
{
    public int ProcessId { get; set; }

    public string? ExecutablePath { get; set; }

    public string? AssemblyVersion { get; set; }

    public string? InformationalVersion { get; set; }

    public string? RuntimeVersion { get; set; }
}
