using System.Collections.Immutable;

namespace Zaldaren.Analytics;

/// <summary>
/// The starting point of an event's properties: SetItem on it gives a new set each time, so the
/// shared empty set is never changed.
/// </summary>
public static class AnalyticsHelper
{
	public static ImmutableDictionary<string, object> EmptyProperties { get; } = ImmutableDictionary<string, object>.Empty;
}
