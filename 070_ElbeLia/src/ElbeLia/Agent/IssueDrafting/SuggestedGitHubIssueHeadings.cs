namespace ElbeLia.Agent.IssueDrafting;

/// <summary>Suggested heading names from the skill reference (may vary per user's template).</summary>
public static class SuggestedGitHubIssueHeadings
{
    /// <summary>
    /// Heading text is a suggestion; a user's issue template may use different headings.
    /// </summary>
    public const string StepsToReproduce = "Steps to reproduce";
    public const string ActualResult = "Actual result";
    public const string ExpectedResult = "Expected result";
    public const string Environment = "Environment";
}
