/*
 * Turns a list of checkers into issues for one fixed item: each checker's metadata is checked
 * against the item and passed to a converter that builds the issue. The result is lazy, so checks
 * run only as the caller enumerates and rerun on each enumeration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Zaldaren.Design.Accessibility.Checkers
{

    public class AccessibilityCheckerIssueProvider<TItem> : IAccessibilityIssueProvider
    {
        private readonly TItem item;
        private readonly IEnumerable<AccessibilityChecker<TItem>> checkers;
        private readonly Func<AccessibilityIssueMetadata, TItem, IAccessibilityIssue> metadataConverter;

        public AccessibilityCheckerIssueProvider(TItem item, IEnumerable<AccessibilityChecker<TItem>> checkers, Func<AccessibilityIssueMetadata, TItem, IAccessibilityIssue> metadataConverter)
        {
            this.item = item;
            this.checkers = checkers;
            this.metadataConverter = metadataConverter;
        }

        /// <summary>
        /// Adapts a converter that needs only the metadata by wrapping it in one that ignores the
        /// item.
        /// </summary>
        public AccessibilityCheckerIssueProvider(TItem item, IEnumerable<AccessibilityChecker<TItem>> checkers, Func<AccessibilityIssueMetadata, IAccessibilityIssue> metadataConverter)
            : this(item, checkers, (metadata, _) => metadataConverter(metadata))
        { }

        public IEnumerable<IAccessibilityIssue> GetAccessibilityIssues(CancellationToken cancellationToken = default)
        {
            return checkers.Select(c =>
            {
                // Tested before each checker, so a cancelled token stops enumeration with an
                // exception between checks.
                cancellationToken.ThrowIfCancellationRequested();
                return metadataConverter(c.GetCheckedMetadata(item), item);
            });
        }

    }

}
