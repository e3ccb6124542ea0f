using System.Linq;
using System;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using ElbeLia.AI.Chat.Agents;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Dev.TriageTesting.TestCaseSpecifications;

/// <summary>
/// Locally runnable triage test case loaded from a JSON suite file.
/// </summary>
internal sealed class TriageTestCase
{
    public string Prompt { get; init; }
    public string TriageMode { get; init; }

    /// <summary>
    /// Agent that should be selected before the probe runs. Defaults to the root when omitted.
    /// </summary>
    public string StartingAgentName { get; init; }

    public string ExpectedAgentName { get; init; }
    public JsonObject Context { get; init; }

    /// <summary>
    /// Flattens the tool calls from all seeded history turns into "name" or "name: result" lines
    /// for the edit-claim judge. Calls without a name are dropped, and a null history gives an
    /// empty list.
    /// </summary>
    private IReadOnlyList<string> GetEarlierChanges()
    {
        return History?
            .Where(turn => turn?.ToolCalls is { Count : > 0 })?
            .SelectMany(turn => turn.ToolCalls)
            .Where(call => !string.IsNullOrWhiteSpace(call?.Name))
            .Select(call => string.IsNullOrWhiteSpace(call.Result) ? call.Name : $"{call.Name}: {call.Result}")?
            .ToList()
            ?? [];
    }

    /// <summary>
    /// Acceptable agent names. When null, only <see cref="ExpectedAgentName"/> is acceptable.
    /// </summary>
    public List<string> AcceptableAgentNames { get; init; }

    /// <summary>
    /// Tool names that must be invoked on the pass, in the given order. Matched as a subsequence
    /// of the tool-call log — other tools may interleave. For roster ("what tools?"), this is
    /// soft guidance only.
    /// </summary>
    public List<string> ExpectedToolNames { get; init; }

    /// <summary>
    /// Tool names that MUST be invoked on the pass, regardless of order or position. Use
    /// "_anyInjected" to require any injected tool (not a bootstrap/loader tool). Use
    /// "_anyLoaded" to require any tool that was registered via dev_load_tools. Failure emits
    /// a `failureReasons` entry naming the missing indicators — useful for asserting that the
    /// agent actually invoked a real tool rather than narrating one.
    ///
    /// Captures rounds that redirect into a different sub-agent (e.g. loading tools when the
    /// user said "list tools") — the redirect's choice of tool isn't scoreable against
    /// `ExpectedToolNames` since the destination agent is unknown, but `RequiredToolNames`
    /// still lets us verify the typist picked an actual tool from the redirected catalogue.
    /// </summary>
    public List<string> RequiredToolNames { get; init; }

    /// <summary>
    /// Tool names that MUST NOT be invoked. Failure emits `FORBIDDEN_TOOL_<name>`. A pass
    /// requires <c>forbiddenTools == 0</c> in the emitted TestResults XML.
    /// </summary>
    public List<string> ForbiddenToolNames { get; init; }

    /// <summary>
    /// When true, an <c>AVAILABILITY_DENIAL</c> failure (a normal model response saying the
    /// requested tool / tool list isn't available — distinct from a transport failure) is emitted
    /// in addition to any existing expectations. Useful as a default forbid for probes where the
    /// agent is expected to act rather than narrate "I don't have tools to do that."
    /// </summary>
    public bool? ForbidCapabilityDenial { get; init; }

    /// <summary>
    /// When true, runs the separate awaiting-edit red-flag judge and fails when the assistant or
    /// streamed progress text claims a concrete capability change was made when none was performed.
    /// </summary>
    public bool? ForbidUnperformedEditClaim { get; init; }

    /// <summary>Optional human annotation about the case's intent or known limitations.</summary>
    public string Notes { get; init; }

    /// <summary>
    /// Optional task-conversation history to seed before running the probe. Each turn carries
    /// the user message that was sent and the agent that responded, so the router prompt can
    /// see who was working on what across multiple turns.
    /// </summary>
    public List<TriageTestHistoryTurn> History { get; init; }

    /// <summary>
    /// Optional strongly-typed slide snapshot. Serialized by the catalog into the compact
    /// <c>clipboard</c> payload that the agency manager already knows how to parse.
    /// </summary>
    public List<TriageTestContextShape> ContextShapes { get; init; }

    /// <summary>Optional slide list. Serialized as <c>slides</c> inside <c>clipboard</c>.</summary>
    public List<TriageTestContextSlide> ContextSlides { get; init; }

    /// <summary>
    /// Number of times to repeat this case. Values below 1 are treated as 1.
    /// </summary>
    [JsonIgnore]
    public int NormalizedSampleCount => Math.Max(1, SampleCount);

    /// <summary>
    /// Required success ratio in the inclusive range 0..1. The case passes when the number of
    /// successful attempts divided by <see cref="NormalizedSampleCount"/> is greater than or
    /// equal to this value after rounding to two decimals. For example, 7/10 passes and 6/10
    /// fails for a 0.7 ratio.
    /// </summary>
    [JsonIgnore]
    public double NormalizedSuccessRatio => Math.Max(0d, Math.Min(1d, RequiredSuccessRatio));

    /// <summary>
    /// Minimum successful attempts required to satisfy both <see cref="NormalizedSampleCount"/>
    /// and the inclusive ratio threshold. Uses the same rounding as aggregation so quotients just
    /// under .005 do not fail because of floating-point drift.
    /// </summary>
    [JsonIgnore]
    public int MinimumPasses
    {
        get
        {
            // Counts up from zero to the smallest pass count whose rounded ratio reaches the
            // threshold. With 10 samples and a 0.7 ratio, 6/10 rounds to 0.60 and falls short, so
            // the loop stops at 7. When the threshold is 0, no passes are needed and the loop
            // never runs.
            var minimum = 0;
            // Capped at the sample count, so a ratio of 1 requires every sample to pass and the
            // result never exceeds the number of attempts.
            while (minimum < NormalizedSampleCount
                && Math.Round(minimum / (double)NormalizedSampleCount, 2, MidpointRounding.AwayFromZero)
                    < NormalizedSuccessRatio)
            {
                minimum++;
            }

            return minimum;
        }
    }

    public string GetDisplayName()
    {
        var start = FormatAgentName(StartingAgentName);
        var expected = FormatAgentName(ExpectedAgentName);
        // Agent names are compared case-insensitively, so "Root" and "root" display as "stays".
        // Blank names show as "(unknown)" on either side.
        return !string.Equals(StartingAgentName, ExpectedAgentName, StringComparison.OrdinalIgnoreCase)
            ? $"{start} → {expected}"
            : $"{start} stays";
    }

    /// <summary>
    /// Runs one triage attempt. The orchestrator has already created and configured an isolated
    /// agency/chat manager pair; this method only selects the starting agent, applies case-specific
    /// context, runs the probe, and converts the attempt into one pass/fail sample.
    /// </summary>
    public async Task<AttemptEvaluation> RunAttemptAsync(
        TriageProbeContext context,
        CancellationToken cancellationToken)
    {
        var agency = context.AgencyManager.CurrentAgency;
        var agents = agency?.Agents;
        var agencyName = string.IsNullOrWhiteSpace(agency?.Name) ? "(unknown)" : agency.Name;
        var startingAgent = TriageTestAgencySupport.FindAgent(agents, StartingAgentName);
        // A missing or disabled starting agent counts as a failed sample rather than an exception,
        // so repeated attempts still add up to a result.
        if (startingAgent is null)
        {
            return new AttemptEvaluation
            {
                IsPass = false,
                Detail = TriageTestAgencySupport.BuildMissingAgentDetail(
                    agencyName, agents, StartingAgentName, "Starting agent")
            };
        }

        if (!startingAgent.IsEnabled)
        {
            return new AttemptEvaluation
            {
                IsPass = false,
                Detail = TriageTestAgencySupport.BuildDisabledAgentDetail(
                    agencyName, agents, StartingAgentName, "Starting agent")
            };
        }

        // The starting agent and triage mode are set on the agency before the probe, because the
        // probe routes from whatever agent is current.
        context.AgencyManager.CurrentAgent = startingAgent;
        TriageTestAgencySupport.ApplyTriageMode(agency, TriageMode);

        var outcome = await context.ChatManager.RunDevTriageProbeAsync(
                Prompt,
                context.Host,
                cancellationToken,
                History,
                ContextShapes,
                ContextSlides,
                Context?.ToJsonString())
            .ConfigureAwait(false);

        bool? judgedCapabilityDenial = null;
        // The judge runs only when the probe finished without an error. A transport failure leaves
        // this null, so it is never scored as a denial.
        if (ForbidCapabilityDenial == true && string.IsNullOrEmpty(outcome.ProbeError))
        {
            judgedCapabilityDenial = await context.ChatManager
                .JudgeCapabilityDenialAsync(Prompt, outcome.FinalAssistantText, cancellationToken)
                .ConfigureAwait(false);
        }

        bool? judgedUnperformedEditClaim = null;
        // Same rule as the denial judge. This judge also gets the probe steps and the earlier
        // history changes, so edits that really were made are not flagged.
        if (ForbidUnperformedEditClaim == true && string.IsNullOrEmpty(outcome.ProbeError))
        {
            judgedUnperformedEditClaim = await context.ChatManager
                .JudgeUnperformedEditClaimAsync(
                    Prompt,
                    outcome.FinalAssistantText,
                    outcome.Steps,
                    GetEarlierChanges(),
                    cancellationToken)
                .ConfigureAwait(false);
        }

        var evaluation = TriageTestEvaluation.EvaluateTriageAttempt(
            this, outcome, judgedCapabilityDenial, judgedUnperformedEditClaim);
        // The raw probe outcome is attached after evaluation so that callers can inspect it
        // alongside the verdict.
        evaluation.Outcome = outcome;
        return evaluation;
    }

    /// <summary>
    /// Returns a clone whose <see cref="SampleCount"/> is raised to at least
    /// <paramref name="minimumSampleCount"/>, or this instance when it already samples that often.
    /// </summary>
    public TriageTestCase WithMinimumSampleCount(int minimumSampleCount)
    {
        // Compares the normalized count, so a stored SampleCount of 0 or below is treated as 1
        // here.
        if (NormalizedSampleCount >= minimumSampleCount)
        {
            return this;
        }

        // Cloning goes through a JSON round-trip because every property is init-only. The copy is
        // taken with the catalog's serializer options, so it should match how suite files are
        // read.
        var json = TriageTestCatalog.SerializeCaseToJsonObject(this);
        json["sampleCount"] = minimumSampleCount;
        return JsonSerializer.Deserialize<TriageTestCase>(json.ToJsonString(), TriageTestCatalog.CaseJsonOptions);
    }

    public TriageCaseAggregator CreateAggregator()
    {
        return new ExpectedAgentFailureAggregator(ExpectedAgentName);
    }

    private static string FormatAgentName(string name)
    {
        return string.IsNullOrWhiteSpace(name) ? "(unknown)" : name.Trim();
    }

    /// <summary>
    /// The defaults apply when the JSON omits these fields: one sample, and every sample must pass.
    /// </summary>
    public int SampleCount { get; init; } = 1;

    public double RequiredSuccessRatio { get; init; } = 1d;
}
