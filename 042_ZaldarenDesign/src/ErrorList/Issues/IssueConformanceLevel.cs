/*
 * WCAG conformance level of an issue; None comes last (3), so the default value 0 is A.
 */
using Zaldaren.Attributes;
using Zaldaren.Translation;

namespace Zaldaren.Design.ErrorList.Issues
{
    [LocalizableDescription(typeof(IssueConformanceLevelInfo))]
    public enum IssueConformanceLevel
    {
        A,
        AA,
        AAA,
        None
    }
}
