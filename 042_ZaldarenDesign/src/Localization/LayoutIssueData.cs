/*
 * Holds, for one language name, a map from issue key to an integer count.
 */
using System.Collections.Generic;

namespace Zaldaren.Design.Localization;

public record LayoutIssueData
{
    public string Language { get; init; }
    public Dictionary<string, int> Issues { get; init; }
}
