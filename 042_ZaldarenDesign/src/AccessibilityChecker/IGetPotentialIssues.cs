/*
 * Yields potential issues under a cancellation token, reports cache invalidation as an observable,
 * and suspends invalidation through a returned IDisposable.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Zaldaren.Design.ErrorList.Issues;

namespace Zaldaren.Design.AccessibilityChecker;

public interface IGetPotentialIssues
{
    IReadOnlyList<IPotentialIssue> GetPotentialIssues(CancellationToken cancellationToken);

    IObservable<EventArgs> CacheInvalidated { get; }

    IDisposable SuspendCacheInvalidation();
}
