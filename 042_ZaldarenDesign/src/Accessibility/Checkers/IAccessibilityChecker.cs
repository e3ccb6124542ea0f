/*
 * Contract for one accessibility check that turns a project node into a potential issue.
 */
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.ProjectVisitor;

namespace Zaldaren.Design.Accessibility.Checkers;

public interface IAccessibilityChecker
{
    string ShortName { get; }

    IPotentialIssue CreateIssue(IProjectNode item);
}
