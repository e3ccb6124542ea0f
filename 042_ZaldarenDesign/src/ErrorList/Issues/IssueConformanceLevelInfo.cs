/*
 * Maps an IssueConformanceLevel to its localized label. None does not give an empty string; it
 * gets the recommended-level resource text. Undefined values throw ArgumentOutOfRangeException, so
 * a new level needs its own arm here.
 */
using System;

namespace Zaldaren.Design.ErrorList.Issues;

using Resources = Zaldaren.Design.Properties.Resources;
static class IssueConformanceLevelInfo
{
    public static string GetDescription(this IssueConformanceLevel issueConformanceLevel)
    {
        string description = issueConformanceLevel switch
        {
            IssueConformanceLevel.A => Resources.IssueConformanceLevelA,
            IssueConformanceLevel.AA => Resources.IssueConformanceLevelAA,
            IssueConformanceLevel.AAA => Resources.IssueConformanceLevelAAA,
            IssueConformanceLevel.None => Resources.IssueConformanceLevelRecommended,
            _ => throw new ArgumentOutOfRangeException(nameof(issueConformanceLevel), issueConformanceLevel, null)
        };

        return description;
    }
}
