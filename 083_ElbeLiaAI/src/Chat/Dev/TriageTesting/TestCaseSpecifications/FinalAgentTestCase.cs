/*
 * Runs one triage test that starts the conversation at a named agent, sends the prompt and prior
 * history through the dev triage probe, and hands the probe result to the shared final-agent
 * evaluation. RunAttemptAsync finds the starting agent in the current agency and sets it as
 * current on the shared agency manager before the probe runs. If the agent is missing, the attempt
 * fails without calling the model. Failures are grouped by the expected agent name.
 */
using System;
using System.Linq;
using ElbeLia.AI.Chat.Routing;
using Zaldaren.ThreeSixty.Model.AI;
using YamlDotNet.Serialization;

namespace ElbeLia.AI.Chat.Dev.TriageTesting.TestCaseSpecifications
{
    /// <summary>
    /// A triage-system test case with a deterministic current-agent handoff expectation.
    /// </summary>
    internal sealed class FinalAgentTestCase : TriageTestCaseBase
    {
        public string StartingAgentName { get; init; }

        public string ExpectedAgentName { get; init; }

        public System.Collections.Generic.List<TriageTestHistoryTurn> History { get; init; }

        public override string GetDisplayName()
        {
            var startingAgentName = FormatAgentName(StartingAgentName);
            var expectedAgentName = FormatAgentName(ExpectedAgentName);

            // Names are compared ignoring case, so a start of "Sales" and an expected "sales"
            // display as "Sales stays".
            if (!string.Equals(StartingAgentName, ExpectedAgentName, StringComparison.OrdinalIgnoreCase))
            {
                return $"{startingAgentName} → {expectedAgentName}";
            }

            return $"{startingAgentName} stays";
        }

        public override async System.Threading.Tasks.Task<AttemptEvaluation> RunAttemptAsync(TriageProbeContext context, System.Threading.CancellationToken cancellationToken)
        {
            // A null agency or agent list gives null here and ends in the not-found failure below.
            var startingAgent = context.AgencyManager.CurrentAgency?.Agents?
                .FirstOrDefault(a => a.Name.Equals(StartingAgentName, StringComparison.OrdinalIgnoreCase));

            if (startingAgent == null)
            {
                return new AttemptEvaluation
                {
                    IsPass = false,
                    Detail = $"Starting agent '{StartingAgentName}' not found in current agency.",
                };
            }

            // Must happen before the probe so the prompt is handled from this agent; the previous
            // current agent is not restored here.
            context.AgencyManager.CurrentAgent = startingAgent;

            var result = await context.ChatManager
                .RunDevTriageProbeAsync(Prompt, TriageTestType.FinalAgentTest, context.Host, cancellationToken, History)
                .ConfigureAwait(false);

            return TriageTestEvaluation.EvaluateFinalAgentAttempt(this, result);
        }

        public override TriageCaseAggregator CreateAggregator()
        {
            return new ExpectedAgentFailureAggregator(ExpectedAgentName);
        }
    }
}
