/*
 * Joins several issue providers into one that yields all their issues in provider order, as a
 * single flat, lazily evaluated sequence.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Zaldaren.Design.Accessibility.Utility
{
    public sealed class ComposingAccessibilityIssueProvider : IAccessibilityIssueProvider
    {

        public static IAccessibilityIssueProvider Compose(params IAccessibilityIssueProvider[] providers)
        {
            return new ComposingAccessibilityIssueProvider(providers);
        }

        public static IAccessibilityIssueProvider Compose(IEnumerable<IAccessibilityIssueProvider> providers)
        {
            return new ComposingAccessibilityIssueProvider(providers);
        }

        readonly IEnumerable<IAccessibilityIssueProvider> providers;

        ComposingAccessibilityIssueProvider(IEnumerable<IAccessibilityIssueProvider> providers)
        {
            this.providers = providers;
        }

        public IEnumerable<IAccessibilityIssue> GetAccessibilityIssues(CancellationToken cancellationToken = default)
        {
            return providers.Select(p =>
            {
                // Checked before each provider is asked; the token is also handed on so each
                // provider can stop partway through its own issues.
                cancellationToken.ThrowIfCancellationRequested();
                return p.GetAccessibilityIssues(cancellationToken);
            })
            .SelectMany(issues => issues);
        }

    }

}
