/*
 * Runs one predicate against an item and records the result on a metadata object; the predicate
 * returns true for an issue, so Passed holds its inverse.
 */
using Zaldaren.Configuration;
using Autofac;
using Serilog;
using System;

namespace Zaldaren.Design.Accessibility.Checkers
{

    public sealed class AccessibilityChecker<TItem>
    {

        private readonly Func<TItem, bool> checker;
        private readonly AccessibilityIssueMetadata metadata;
        private readonly ILogger logger;

        public AccessibilityChecker(AccessibilityIssueMetadata metadata, Func<TItem, bool> checker)
        {
            this.metadata = metadata;
            this.checker = checker;
            // The logger comes from the static container, so that container must be built before
            // any checker is constructed.
            logger = ContainerFactoryBase.Container.Resolve<ILogger>().ForContext<AccessibilityChecker<TItem>>();
        }

        public AccessibilityIssueMetadata GetCheckedMetadata(TItem item)
        {
            // Writes into the stored metadata and returns that same instance, so each call
            // overwrites the Passed value earlier callers hold.
            metadata.Passed = !IsIssue(item);
            return metadata;
        }

        private bool IsIssue(TItem item)
        {
            try
            {
                return checker(item);
            }
            catch (Exception e)
            {
                logger.Warning(e, "Failed accessibility check {MetadataShortName}", metadata.ShortName);
                // A throwing predicate counts as no issue, so the check is reported as passed.
                return false;
            }
        }

    }

}
