namespace ElbeLia.Agent.IssueDrafting;

/// <summary>
/// Well-known label names from the suggested-github-issue skill reference.
/// </summary>
public static class SuggestedGitHubIssueLabels
{
    /// <summary>
    /// Exact label strings, including the space after the colon; they must match the repository
    /// labels character for character.
    /// </summary>
    public const string SeverityBlocker = "severity: blocker";
    public const string SeverityCritical = "severity: critical";
    public const string SeverityMajor = "severity: major";
    public const string SeverityMinor = "severity: minor";
    public const string SeverityTrivial = "severity: trivial";
}
