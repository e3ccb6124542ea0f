/*
 * How much work fixing an issue takes, with localized descriptions from IssueComplexityInfo.
 */
using Zaldaren.Attributes;
using Zaldaren.Translation;

namespace Zaldaren.Design.ErrorList.Issues
{
    [LocalizableDescription(typeof(IssueComplexityInfo))]
    public enum IssueComplexity
    {
        OneClick,
        Ai,
        Manual
    }
}
