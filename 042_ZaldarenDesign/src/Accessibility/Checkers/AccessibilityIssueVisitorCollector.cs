/*
 * Gathers accessibility issues while a project tree is traversed. OnTraversalStart must run before
 * the first Visit: it empties Issues and resets any caching checkers, so results and cached state
 * from an earlier traversal do not carry over. Each Visit asks every checker about one node and
 * appends whatever they report. Afterwards, LogCheckerPerformance sums the time recorded by timed
 * checkers, and LogPerformanceSummary splits the total time into checker and overhead parts for
 * debug logging.
 */
using System.Linq;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.ProjectVisitor;
using Serilog;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.Accessibility.Checkers;

public sealed class AccessibilityIssueVisitorCollector(
    ILogger logger,
    IEnumerable<IAccessibilityChecker> checkers) : IProjectNodeVisitor<IProjectNode>
{
    private readonly ILogger logger = logger;
    /// <summary>
    /// The checker sequence is enumerated once here, so later visits reuse the same checker
    /// instances.
    /// </summary>
    private readonly IAccessibilityChecker[] checkers = checkers.ToArray();

    public List<IPotentialIssue> Issues { get; } = new();


    public void OnTraversalStart()
    {
        this.logger.Verbose("Starting traversal!");
        this.Issues.Clear();
        // Only checkers implementing ICachingAccessibilityChecker hold state to reset; other
        // checkers are skipped.
        foreach (ICachingAccessibilityChecker checker in this.checkers.OfType<ICachingAccessibilityChecker>())
        {
            checker.Reset();
        }
    }

    public void Visit(IProjectNode node)
    {
        if (node == null)
        {
            this.logger.Error("null node, somehow?");
            return;
        }
        this.logger.Verbose("Visiting node {node} whose type is {type}", node, node.GetType());
        try
        {
            // Checkers run once per node in array order, and a null result means no issue for that
            // node. ToArray forces every checker call to happen inside the try block.
            var issues = this.checkers
                .Select(checker => checker.CreateIssue(node))
                .Where(issue => issue != null)
                .ToArray();

            this.Issues.AddRange(issues);
        }
        catch (Exception ex)
        {
            this.logger.Error(ex, "Unhandled exception while visiting node {node} whose type is {type}", node, node.GetType());
            // The exception is rethrown after logging, so the traversal stops, but issues added
            // for earlier nodes remain in Issues.
            throw;
        }
    }

    internal TimeSpan LogCheckerPerformance()
    {
        // Only ErrorHandlingDecorator checkers record elapsed time; other checkers add nothing to
        // the total.
        var errorHandlingCheckers = this.checkers.OfType<ErrorHandlingDecorator>().ToArray();
        foreach (var checker in errorHandlingCheckers)
        {
            checker.LogPerformance();
        }

        // Ticks are summed so that, for example, checkers taking 1.5 ms and 2.5 ms give 4 ms.
        return TimeSpan.FromTicks(errorHandlingCheckers.Sum(checker => checker.Elapsed.Ticks));
    }

    internal void LogPerformanceSummary(TimeSpan totalElapsed, TimeSpan updateUseCountsElapsed, TimeSpan traversalElapsed, TimeSpan checkerElapsed)
    {
        // Differences are clamped to zero, so a traversal of 10 ms with 12 ms of checker time
        // reports 0 ms of overhead.
        TimeSpan traversalOverheadElapsed = NonNegative(traversalElapsed - checkerElapsed);
        // Other overhead is whatever total time is left after use-count updating and traversal.
        TimeSpan otherOverheadElapsed = NonNegative(totalElapsed - updateUseCountsElapsed - traversalElapsed);
        TimeSpan nonCheckerElapsed = NonNegative(totalElapsed - checkerElapsed);

        this.logger.Debug(
            "Accessibility issue collection: {TotalElapsedMilliseconds:F3} ms total; {CheckerElapsedMilliseconds:F3} ms in checker CreateIssue calls; {NonCheckerElapsedMilliseconds:F3} ms outside checker calls ({UpdateUseCountsElapsedMilliseconds:F3} ms updating theme use counts, {TraversalOverheadMilliseconds:F3} ms traversal and issue-collection overhead, {OtherProviderOverheadMilliseconds:F3} ms other provider and logging overhead)",
            totalElapsed.TotalMilliseconds,
            checkerElapsed.TotalMilliseconds,
            nonCheckerElapsed.TotalMilliseconds,
            updateUseCountsElapsed.TotalMilliseconds,
            traversalOverheadElapsed.TotalMilliseconds,
            otherOverheadElapsed.TotalMilliseconds);
    }

    private static TimeSpan NonNegative(TimeSpan duration) => duration < TimeSpan.Zero ? TimeSpan.Zero : duration;
}
