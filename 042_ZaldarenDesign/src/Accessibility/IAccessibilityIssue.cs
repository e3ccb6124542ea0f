/*
 * An accessibility issue is a potential issue that also carries a short name.
 */
using Zaldaren.Design.ErrorList.Issues;

namespace Zaldaren.Design.Accessibility;

public interface IAccessibilityIssue : IPotentialIssue
{
    string ShortName { get; }
}
