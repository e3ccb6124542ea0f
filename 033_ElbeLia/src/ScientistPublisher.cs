/*
 * Publishes the results of experiments that run a control against candidates: results that are not
 * mismatched return at once, while mismatches are formatted into a text report. The report covers
 * the control, each candidate's value, duration and speed compared with the control, and any
 * context entries. Candidate exceptions go to the error reporter silently. A reportable matched
 * result is logged as information; otherwise the report is sent as an error report and logged at
 * critical level. The returned task is always already complete.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using GitHub;
using Zaldaren;
using Zaldaren.Diagnostics;
using Zaldaren.ErrorReporting;
using Microsoft.Extensions.Logging;

namespace ElbeLia
{
    public sealed class ScientistPublisher : IResultPublisher
    {
        /// <summary>
        /// We need pretty high throughput rates before we necessarily notice.
        /// </summary>
        const int ReportableSpeedThreshold = 100;

        public Task Publish<T, TClean>(Result<T, TClean> result)
        {
            bool reportable = result.Mismatched;
            if (!reportable)
            {
                // A completed task satisfies the asynchronous interface without scheduling any
                // work.
                return Task.FromResult(0);
            }

            var resultStringBuilder = new StringBuilder();
            resultStringBuilder.AppendLine(
                "Publishing results for experiment '" + result.ExperimentName + "'");
            resultStringBuilder.AppendLine(
                "Result            : " + (result.Matched
                    ? "MATCH"
                    : "MISMATCH"));
            resultStringBuilder.AppendLine(
                $"Control value     : {result.Control.Value}");
            resultStringBuilder.AppendLine(
                $"Control duration  : {result.Control.Duration}");
            foreach (var observation in result.Candidates)
            {
                resultStringBuilder.AppendLine(
                    "Candidate name    : " + observation.Name);
                resultStringBuilder.AppendLine(
                    $"Candidate value   : {observation.Value}");
                resultStringBuilder.AppendLine(
                    $"Candidate duration: {observation.Duration}");

                // Control minus candidate, so a positive value means the candidate took less time;
                // e.g. control 400 ms and candidate 250 ms give +150 ms, reported as FASTER by
                // 00:00:00.1500000.
                var durationNegative = result.Control.Duration - observation.Duration;
                // Differences under the threshold count as equal speed; e.g. control 250 ms
                // against candidate 180 ms differ by 70 ms.
                if (Math.Abs(durationNegative.TotalMilliseconds) < ReportableSpeedThreshold)
                {
                    resultStringBuilder.AppendLine("Candidate runs at same speed as the Control");
                }
                else
                {
                    // A candidate slower than the threshold marks the result reportable.
                    reportable = reportable || durationNegative.TotalMilliseconds < 0;
                    //positive numbers mean candidates are faster
                    resultStringBuilder.AppendLine(
                        string.Format("Candidate is {0} by {1}",
                            durationNegative.TotalMilliseconds > 0
                                ? "FASTER "
                                : "SLOWER ",
                            TimeSpan.FromMilliseconds(Math.Abs(durationNegative.TotalMilliseconds))));
                }

                if (observation.Thrown)
                {
                    // The call is not awaited, so publishing continues while the exception is
                    // sent.
                    Instances.ErrorReporter.SendSilentlyAsync(observation.Exception);
                }
            }

            if (result.Contexts.Count == 0)
            {
                resultStringBuilder.AppendLine("Context: None");
            }
            else
            {
                resultStringBuilder.AppendLine("Context:");
                foreach (var kvp in result.Contexts)
                {
                    resultStringBuilder.AppendLine(
                        $"Key: {kvp.Key}, Value: {kvp.Value}");
                }
            }

            resultStringBuilder.AppendLine(
                "End results for experiment '" + result.ExperimentName + "'");

            if (reportable)
            {
                if (result.Matched)
                {
                    Loggers.Scientist.LogInformation(resultStringBuilder.ToString());
                }
                else
                {
                    Instances.ErrorReporter.SendSilentlyAsync(new ErrorReporterException(resultStringBuilder.ToString()));
                    Loggers.Scientist.LogCritical(resultStringBuilder.ToString());
                }
            }

            return Task.FromResult(0);
        }
    }
}
