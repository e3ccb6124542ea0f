/*
 * Wraps an accessibility checker to swallow and log its exceptions while counting calls, produced
 * issues and elapsed time. The counters add up across calls until Reset clears them, and
 * LogPerformance reports them.
 */
using Zaldaren.Design.Accessibility.Checkers;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.ProjectVisitor;
using Serilog;
using System;
using System.Diagnostics;

namespace Zaldaren.Design.Accessibility;

internal sealed class ErrorHandlingDecorator : ICachingAccessibilityChecker
{
    private readonly Serilog.ILogger logger;
    /// <summary>
    /// The elapsed time is stored in raw Stopwatch ticks, not in TimeSpan ticks.
    /// </summary>
    private long elapsedTicks;
    private int invocationCount;
    private int issuesProduced;
    private readonly IAccessibilityChecker checker;

    public string ShortName
    {
        get { return checker.ShortName; }
    }

    internal TimeSpan Elapsed
    {
        // Divides by the Stopwatch frequency to get seconds. Example: 25,000,000 ticks at a
        // frequency of 10,000,000 gives 2.5 s.
        get { return TimeSpan.FromSeconds(elapsedTicks / (double)Stopwatch.Frequency); }
    }

    public ErrorHandlingDecorator(IAccessibilityChecker checker, Serilog.ILogger logger)
    {
        this.checker = checker;
        // The logger is tagged with the inner checker's type, so log lines name the real checker.
        this.logger = logger.ForContext(checker.GetType());
    }

    /// <summary>
    /// An exception is logged and turned into null, so one failing checker does not abort the
    /// caller. The finally block times and counts every call. A call counts as an issue only when
    /// it returns non-null, so failures never count.
    /// </summary>
    public IPotentialIssue CreateIssue(IProjectNode item)
    {
        var start = Stopwatch.GetTimestamp();
        IPotentialIssue result = null;
        try
        {
            result = checker.CreateIssue(item);
            return result;
        }
        catch (Exception ex)
        {

            logger.Error(ex, "Unhandled exception in CreateIssue for node type {NodeType}", item?.GetType());
            return null;
        }
        finally
        {
            elapsedTicks += Stopwatch.GetTimestamp() - start;
            invocationCount++;
            if (result is object)
            {
                issuesProduced++;
            }
        }
    }

    /// <summary>
    /// Clears this wrapper's counters and passes the reset on to the inner checker only if that
    /// checker also caches.
    /// </summary>
    public void Reset()
    {
        elapsedTicks = 0L;
        invocationCount = 0;
        issuesProduced = 0;
        if (checker is ICachingAccessibilityChecker cachingChecker)
        {
            cachingChecker.Reset();
        }
    }

    /// <summary>
    /// Writes at Debug level, so the output is seen only when Debug logging is enabled.
    /// </summary>
    internal void LogPerformance()
    {
        logger.Debug("Accessibility checker {CheckerShortName}: {ElapsedMilliseconds:F3} ms for {InvocationCount} invocations, {IssuesProduced} issues produced",
            ShortName,
            Elapsed.TotalMilliseconds,
            invocationCount,
            issuesProduced);
    }
}
