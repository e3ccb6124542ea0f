/*
 * Maps each IssueComplexity value to its localized display string; any value outside OneClick, Ai
 * and Manual, such as an undefined cast integer, throws ArgumentOutOfRangeException.
 */
using System;

namespace Zaldaren.Design.ErrorList.Issues;

using Resources = Zaldaren.Design.Properties.Resources;
static class IssueComplexityInfo
{
    public static string GetDescription(this IssueComplexity complexity)
    {
        return complexity switch
        {
            IssueComplexity.OneClick => Resources.IssueComplexityOneClick,
            IssueComplexity.Ai => Resources.IssueComplexityAi,
            IssueComplexity.Manual => Resources.IssueComplexityManual,
            _ => throw new ArgumentOutOfRangeException(nameof(complexity), complexity, null),
        };
    }
}
