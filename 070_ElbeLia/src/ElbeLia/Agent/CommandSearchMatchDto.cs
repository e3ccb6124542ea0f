/*
 * Carries one command search match: registration and type names, display text, two tooltip
 * strings, an enabled flag and a numeric score, written as a MessagePack map keyed by property
 * name.
 */
using MessagePack;

namespace ElbeLia.Agent;

[MessagePackObject(true)]
public sealed class CommandSearchMatchDto : OpaqueOutboundDto
{
    public string? RegistrationName { get; set; }

    public string? CommandTypeName { get; set; }

    public string? Text { get; set; }

    public string? ToolTipTitle { get; set; }

    public string? Tooltip { get; set; }

    public bool Enabled { get; set; }

    public long MatchScore { get; set; }
}
