/*
 * Two interfaces: a source hands out a provider, and the provider lists accessibility issues,
 * optionally cancellable through a token.
 */
namespace Zaldaren.Design.Accessibility
{
    using System.Collections.Generic;
    using System.Threading;

    public interface IAccessibilityIssueProvider
    {
        IEnumerable<IAccessibilityIssue> GetAccessibilityIssues(CancellationToken cancellationToken = default);
    }

    public interface IAccessibilityIssueProviderSource
    {
        IAccessibilityIssueProvider GetAccessibilityIssueProvider();
    }
}
