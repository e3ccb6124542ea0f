/*
 * Provides no issues: every call returns an empty array, never null, and ignores the cancellation
 * token.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Zaldaren.Design.Accessibility.Utility
{

    public sealed class EmptyAccessibilityIssueProvider : IAccessibilityIssueProvider
    {

        public IEnumerable<IAccessibilityIssue> GetAccessibilityIssues(CancellationToken cancellationToken = default)
        {
            return Array.Empty<IAccessibilityIssue>();
        }

    }

}
