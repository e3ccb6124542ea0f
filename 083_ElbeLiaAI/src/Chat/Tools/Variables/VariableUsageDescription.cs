/*
 * Describes one place a variable is used: its display text, its entry kind, an optional scene and
 * slide location, and the IDs a navigate link points at.
 */
using System;
namespace ElbeLia.AI.Chat.Tools.Variables;

internal sealed class VariableUsageDescription
{
    public string ShortTitle { get; init; } = null!;

    public string DetailLine { get; init; } = null!;

    public VariableUsageEntryKind EntryKind { get; init; }

    public bool IsOther { get; init; }

    public VariableUsageLocation? Location { get; init; }

    public VariableUsageNavigationTargetKind NavigationKind { get; init; }

    public Guid NavigationTargetId { get; init; }

    public Guid NavigationContextId { get; init; }
}
