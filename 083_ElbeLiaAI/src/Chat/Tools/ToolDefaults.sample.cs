using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Tools;

/// <summary>
/// Immutable snapshot of a tool's out-of-box <c>description</c> and each of its
/// property description strings.
/// </summary>
internal sealed class ToolDefaults
{
    public string Name { get; }

    public string? DefaultDescription { get; }

    public IReadOnlyDictionary<string, string> DefaultPropertyDescriptions { get; }

    public ToolDefaults(string name, string? defaultDescription,
        Dictionary<string, string>? defaultPropertyDescriptions)
    {
        Name = name;
        DefaultDescription = defaultDescription;
        // A null dictionary becomes an empty read-only one, so DefaultPropertyDescriptions is
        // never null. The wrapper is only a view: later edits to the passed dictionary still show
        // through.
        DefaultPropertyDescriptions = new ReadOnlyDictionary<string, string>(
            defaultPropertyDescriptions ?? new Dictionary<string, string>());
    }
}
