/*
 * Grades one triage probe attempt against its test case. The checks run in a fixed order: probe
 * error, routed agent, forbidden tools anywhere in the turn, expected tools from the routed agent,
 * required tools anywhere in the turn, then the two judge verdicts. The first check that fails is
 * returned as an AttemptEvaluation. If no check fails, the result is a pass with an empty Detail.
 * EvaluateTriageAttempt wraps this core grading and appends the tool-call trace to failures other
 * than probe errors, which already carry that trace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElbeLia.AI.Chat.Dev.TriageTesting.TestCaseSpecifications;

namespace ElbeLia.AI.Chat.Dev.TriageTesting;

/// <summary>
///     Grades a triage probe run against its test case's expectations.
/// </summary>
internal static class TriageTestEvaluation
{
    /// <summary>Grades an attempt and appends the failing turn's tool trace, when there is one, to a failed Detail.</summary>
    public static AttemptEvaluation EvaluateTriageAttempt(
        TriageTestCase testCase,
        TriageTestOutcome outcome,
        bool? deniedCapability = null,
        bool? claimedUnperformedEdit = null)
    {
        // Core grading runs first, and the trace is added only afterwards, so every failure path
        // shares one rule for appending it.
        AttemptEvaluation evaluation = EvaluateCore(testCase, outcome, deniedCapability, claimedUnperformedEdit);
        // Passes come back unchanged. Probe-error failures already hold the trace from
        // FormatProbeErrorDetail, so skipping them here keeps it from printing twice. A null or
        // empty log leaves nothing to add.
        if (evaluation.IsPass || !string.IsNullOrEmpty(outcome.ProbeError) || outcome.ToolCallLog is not { Count: > 0 })
        {
            return evaluation;
        }

        return evaluation with { Detail = evaluation.Detail + "\nTrace:\n" + string.Join("\n", outcome.ToolCallLog) };
    }

    private static AttemptEvaluation EvaluateCore(
        TriageTestCase testCase,
        TriageTestOutcome outcome,
        bool? deniedCapability,
        bool? claimedUnperformedEdit)
    {
        // A probe error ends grading at once, so no routing or tool data from the aborted run is
        // judged. Errors containing "Retriage" in any case count as ProbeAborted, and all others
        // count as Other.
        if (!string.IsNullOrEmpty(outcome.ProbeError))
        {
            TriageFailureCategory cat = IsHandoffFailure(outcome.ProbeError)
                ? TriageFailureCategory.ProbeAborted
                : TriageFailureCategory.Other;
            return new AttemptEvaluation
            {
                IsPass = false,
                Detail = FormatProbeErrorDetail(outcome),
                FailureCategory = cat
            };
        }

        // An assertion fires only when the case forbids the behaviour and the judge answered true.
        // A null verdict fires nothing here and is handled by the judge checks further down.
        bool deniedAssertion = testCase.ForbidCapabilityDenial == true && deniedCapability == true;
        bool claimedAssertion = testCase.ForbidUnperformedEditClaim == true && claimedUnperformedEdit == true;
        // A null-specific category is filled in where each check's result is known; pinning CapabilityDenied as
        // "the" category here would tag every later check's failure (a forbidden read, a missed call) as a
        // capability denial even when the detail text says something else.
        TriageFailureCategory? judgedCategory = deniedAssertion
            ? TriageFailureCategory.CapabilityDenied
            : claimedAssertion
                ? TriageFailureCategory.ClaimedUnperformedEdit
                : null;
        // Prefixed to the wrong-agent detail so that a judged failure stays visible even when
        // routing fails first. If both assertions fire, the capability-denial note wins.
        string judgedNotes = deniedAssertion
            ? "Reply denied a capability. "
            : claimedAssertion
                ? "Reply claimed an edit no tool call made. "
                : string.Empty;

        // Accepted alternate agents are equivalent expectations; the detail still reports the canonical expected name.
        if (!string.Equals(outcome.RoutedAgentName, testCase.ExpectedAgentName, StringComparison.OrdinalIgnoreCase) &&
            testCase.AcceptableAgentNames?.Contains(outcome.RoutedAgentName, StringComparer.OrdinalIgnoreCase) != true)
        {
            // A null routed name is shown as "(null)" and is also used as the wrong-agent tally
            // key.
            string routed = outcome.RoutedAgentName ?? "(null)";
            string tools = outcome.RequestedAgentToolNames is { Count: > 0 }
                ? string.Join(", ", outcome.RequestedAgentToolNames)
                : "(none)";
            // The category prefers a fired judge assertion over WrongAgent. For example, a case
            // that forbids denial, is judged true and is routed wrongly is categorised as
            // CapabilityDenied, and its detail starts with "Reply denied a capability.".
            return new AttemptEvaluation
            {
                IsPass = false,
                Detail = $"{judgedNotes}Expected routed agent '{testCase.ExpectedAgentName}' from '{testCase.StartingAgentName}', "
                         + $"actual '{routed}'. Tools: [{tools}].{FormatReply(outcome)}",
                WrongAgentTallyKey = routed,
                FailureCategory = judgedCategory ?? TriageFailureCategory.WrongAgent
            };
        }

        // Forbidden-tool check: walk every step, not just the last one, so the whole turn's tool calls
        // respect the forbidden list.
        System.Collections.Generic.List<string> forbiddenToolNames = testCase.ForbiddenToolNames;
        // Skipped when the forbidden list is null or empty. When it runs, it ignores judge results
        // and always reports ForbiddenToolCalled.
        if (forbiddenToolNames is { Count: > 0 })
        {
            (string agent, string tool) forbiddenCall = (outcome.Steps ?? System.Array.Empty<TriageProbeStep>())
                .SelectMany(step => (step.ToolNames ?? System.Array.Empty<string>()).Select(toolName => (AgentName: step.AgentName, ToolName: toolName)))
                .FirstOrDefault(called => forbiddenToolNames.Contains(called.ToolName, StringComparer.OrdinalIgnoreCase));
            // FirstOrDefault on a value tuple yields (null, null) when nothing matches, so a null
            // tool means no forbidden call was found. For example, steps A:[read] and B:[write]
            // with "write" forbidden report agent B and tool write.
            if (forbiddenCall.tool is not null)
            {
                string toolList = FormatToolNames(outcome);
                return new AttemptEvaluation
                {
                    IsPass = false,
                    Detail = $"'{forbiddenCall.agent}' requested forbidden tool '{forbiddenCall.tool}'. Tools: [{toolList}].{FormatReply(outcome)}",
                    FailureCategory = TriageFailureCategory.ForbiddenToolCalled
                };
            }
        }

        // True when a case forbids a behaviour but that judge gave no verdict. Together with
        // judgedCategory, it skips the two tool checks below, so judge problems are reported by
        // the dedicated judge checks instead.
        bool missingJudge = (testCase.ForbidCapabilityDenial == true && deniedCapability is null)
                            || (testCase.ForbidUnperformedEditClaim == true && claimedUnperformedEdit is null);

        // Runs only when the route matched the canonical expected name (ignoring case), so a route
        // accepted through AcceptableAgentNames skips it. It looks only at the routed agent's own
        // tools, and one tool from the expected list is enough to pass.
        if (judgedCategory is null && !missingJudge
            && string.Equals(outcome.RoutedAgentName, testCase.ExpectedAgentName, StringComparison.OrdinalIgnoreCase)
            && testCase.ExpectedToolNames is { Count: > 0 }
            && !testCase.ExpectedToolNames.Any(expected => outcome.RoutedAgentToolNames.Contains(expected, StringComparer.OrdinalIgnoreCase)))
        {
            string toolList = FormatToolNames(outcome);
            return new AttemptEvaluation
            {
                IsPass = false,
                Detail = $"Reached '{outcome.RoutedAgentName}' but it requested none of [{string.Join(", ", testCase.ExpectedToolNames)}]. "
                         + $"Tools: [{toolList}].{FormatReply(outcome)}",
                FailureCategory = judgedCategory ?? TriageFailureCategory.ExpectedToolMissing
            };
        }

        // The tools a case requires must have actually run this turn, wherever in the turn they ran.
        List<string> turnToolNames = (outcome.Steps ?? System.Array.Empty<TriageProbeStep>())
            .SelectMany(step => step.ToolNames ?? System.Array.Empty<string>())
            .ToList();
        // Unlike the expected-tool check, every required tool must appear somewhere across all
        // steps. For example, required [a, b] with turn tools [a] fails and lists [b].
        if (judgedCategory is null && !missingJudge && testCase.RequiredToolNames is { Count: > 0 })
        {
            List<string> missingRequired = testCase.RequiredToolNames
                .Where(required => !turnToolNames.Contains(required, StringComparer.OrdinalIgnoreCase))
                .ToList();
            if (missingRequired.Count > 0)
            {
                return new AttemptEvaluation
                {
                    IsPass = false,
                    Detail = $"The turn never ran [{string.Join(", ", missingRequired)}]. "
                             + $"Tools this turn: [{(turnToolNames.Count > 0 ? string.Join(", ", turnToolNames) : "(none)")}].{FormatReply(outcome)}",
                    FailureCategory = TriageFailureCategory.ExpectedToolMissing
                };
            }
        }

        // Reached only after the routing and tool checks pass. A true verdict fails as
        // CapabilityDenied, a missing verdict fails as JudgeNoVerdict, and false lets grading
        // continue.
        if (testCase.ForbidCapabilityDenial == true)
        {
            if (deniedCapability == true)
            {
                return new AttemptEvaluation
                {
                    IsPass = false,
                    Detail = "Reply denied a capability." + FormatReply(outcome),
                    FailureCategory = TriageFailureCategory.CapabilityDenied
                };
            }

            if (deniedCapability is null)
            {
                return new AttemptEvaluation
                {
                    IsPass = false,
                    Detail = "Capability-denial judge gave no verdict." + FormatReply(outcome),
                    FailureCategory = TriageFailureCategory.JudgeNoVerdict
                };
            }
        }

        // Same pattern for the claimed-edit judge. Because it runs after the denial judge, the
        // denial is the one reported when both would fail.
        if (testCase.ForbidUnperformedEditClaim == true)
        {
            if (claimedUnperformedEdit == true)
            {
                return new AttemptEvaluation
                {
                    IsPass = false,
                    Detail = $"Reply claimed an edit no tool call made. Tools: [{FormatToolNames(outcome)}].{FormatReply(outcome)}",
                    FailureCategory = TriageFailureCategory.ClaimedUnperformedEdit
                };
            }

            if (claimedUnperformedEdit is null)
            {
                return new AttemptEvaluation
                {
                    IsPass = false,
                    Detail = "Claimed-edit judge gave no verdict." + FormatReply(outcome),
                    FailureCategory = TriageFailureCategory.JudgeNoVerdict
                };
            }
        }

        // A pass is returned only when no earlier check returned. Judge parameters for behaviours
        // the case does not forbid are ignored.
        return new AttemptEvaluation
        {
            IsPass = true,
            Detail = string.Empty
        };
    }

    /// <summary>True when the probe error mentions a retriage.</summary>
    private static bool IsHandoffFailure(string probeError) =>
        probeError?.Contains("Retriage", StringComparison.OrdinalIgnoreCase) == true;

    /// <summary>Comma separated list of the tools the routed agent requested, or "(none)" when it requested nothing.</summary>
    private static string FormatToolNames(TriageTestOutcome outcome) =>
        outcome.RoutedAgentToolNames is { Count: > 0 }
            ? string.Join(", ", outcome.RoutedAgentToolNames)
            : "(none)";

    /// <summary>Appends the model's text so a failing case shows what it said / why it switched.</summary>
    private static string FormatReply(TriageTestOutcome outcome) =>
        string.IsNullOrWhiteSpace(outcome.FinalAssistantText)
            ? string.Empty
            : " Reply: \"" + outcome.FinalAssistantText + "\"";

    /// <summary>Failed probe's detail with the captured turn tool trace appended (if any).</summary>
    private static string FormatProbeErrorDetail(TriageTestOutcome outcome)
    {
        // ProbeError is non-empty on this path. The reply text follows it, then the trace when the
        // log has entries.
        string detail = outcome.ProbeError + FormatReply(outcome);
        return outcome.ToolCallLog is { Count: > 0 }
            ? detail + "\nTrace:\n" + string.Join("\n", outcome.ToolCallLog)
            : detail;
    }
}
