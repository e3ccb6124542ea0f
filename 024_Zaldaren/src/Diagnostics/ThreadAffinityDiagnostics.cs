/*
 * Reports calls that run off an expected thread, at most once per call site, by sending each
 * violation as a silent error report. ReportIfNotOnUIThreadAsync skips matching threads and
 * re-entrant calls, and records the call site under a lock. It then builds a
 * ThreadAffinityViolationException with thread and caller details and passes it to a thread-pool
 * task. That task sends it through IErrorReporter under a timeout and discards reporter failures.
 * An AsyncLocal flag marks the sending flow, so thread checks triggered while sending are not
 * reported again.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren;
using Zaldaren.Model;
using Microsoft.VisualStudio.Threading;
using Serilog;
using Serilog.Events;

namespace Zaldaren.Diagnostics
{
    /// <summary>
    /// Reports deterministic callsite-deduplicated thread-affinity violations.
    /// </summary>
    internal sealed class ThreadAffinityDiagnostics
    {
        /// <summary>
        /// Caps distinct call sites per instance; after 32 are stored, no further violation is
        /// reported.
        /// </summary>
        internal const int MaximumReports = 32;

        private readonly object gate = new object();
        private readonly HashSet<(string FilePath, int LineNumber, string Caller)> reportedSites =
            new HashSet<(string FilePath, int LineNumber, string Caller)>();
        private readonly IErrorReporter errorReporter;
        private readonly Action<Exception> assertFailure;
        private readonly TimeSpan reportTimeout;
        /// <summary>
        /// Only SendCoreAsync sets this flag. As an AsyncLocal, the value flows into work awaited
        /// from that method but does not flow back to callers.
        /// </summary>
        private readonly System.Threading.AsyncLocal<bool> isReporting = new System.Threading.AsyncLocal<bool>();

        /// <summary>
        /// Uses a no-op failure callback and a ten-second report timeout.
        /// </summary>
        public ThreadAffinityDiagnostics(IErrorReporter errorReporter)
            : this(errorReporter, _ => { }, TimeSpan.FromSeconds(10))
        {
        }

        internal ThreadAffinityDiagnostics(IErrorReporter errorReporter, Action<Exception> assertFailure, TimeSpan reportTimeout)
        {
            this.errorReporter = errorReporter;
            this.assertFailure = assertFailure;
            this.reportTimeout = reportTimeout;
        }

        public Task ReportIfNotOnUIThreadAsync(Thread expectedThread, string caller, string filePath, int lineNumber)
        {
            var actualThread = Thread.CurrentThread;
            // A null expected thread turns the check off. The isReporting test stops the
            // reporter's own code from triggering another report.
            if (expectedThread is null || actualThread == expectedThread || isReporting.Value)
            {
                return Task.CompletedTask;
            }

            Exception exception;
            try
            {
                // The gate is not waited on: if another thread holds it, this violation is dropped
                // instead of blocking the caller.
                if (!Monitor.TryEnter(gate))
                {
                    return Task.CompletedTask;
                }

                try
                {
                    // Once the set holds 32 sites, Add is skipped. A repeat of the same file, line
                    // and caller makes Add return false.
                    if (reportedSites.Count >= MaximumReports ||
                        !reportedSites.Add((filePath, lineNumber, caller)))
                    {
                        return Task.CompletedTask;
                    }
                }
                finally
                {
                    Monitor.Exit(gate);
                }

                exception = new ThreadAffinityViolationException(
                    actualThread,
                    expectedThread,
                    caller,
                    filePath,
                    lineNumber);

                // Keep the violation path off the UI thread and impose a hard timeout.
                return Task.Run(() => this.SendWithTimeoutAsync(exception));
            }
            catch (Exception)
            {
                // Any failure while recording or building the report is swallowed, and the caller
                // gets a completed task.
                return Task.CompletedTask;
            }
        }

        private async Task SendWithTimeoutAsync(Exception exception)
        {
            try
            {
                await this.SendCoreAsync(exception).WithTimeout(this.reportTimeout).ConfigureAwait(false);
            }
            catch (TimeoutException)
            {
                // Best-effort telemetry only.
            }
        }

        private async Task SendCoreAsync(Exception exception)
        {
            isReporting.Value = true;
            try
            {
                // Exceptions from the reporter are discarded, and the finally block clears the
                // flag.
                await errorReporter.SendSilentlyAsync(exception).ConfigureAwait(false);
            }
            catch (Exception)
            {
            }
            finally
            {
                isReporting.Value = false;
            }
        }
    }

    internal sealed class ThreadAffinityViolationException : Exception
    {
        public ThreadAffinityViolationException(
            Thread actualThread,
            Thread expectedThread,
            string caller,
            string filePath,
            int lineNumber)
            : base("A UI-thread assertion was violated.")
        {
            // The exception is never thrown, so the trace is captured here. Skipping two frames
            // drops this constructor and ReportIfNotOnUIThreadAsync, so the trace starts at the
            // code that asked for the check.
            StackTrace = new System.Diagnostics.StackTrace(2, false).ToString();
            Data["ActualThreadId"] = actualThread.ManagedThreadId;
            Data["ExpectedThreadId"] = expectedThread.ManagedThreadId;
            Data["ActualThreadName"] = actualThread.Name ?? "(unnamed)";
            Data["ExpectedThreadName"] = expectedThread.Name ?? "(unnamed)";
            Data["CallerMember"] = caller;
            Data["CallerFile"] = filePath;
            Data["CallerLine"] = lineNumber;
            Data["CallerStackTrace"] = StackTrace;
            // Stores the same trace text under a second key.
            Data["raygun.stack-frames"] = StackTrace;
        }

        public override string StackTrace { get; }
    }
}
