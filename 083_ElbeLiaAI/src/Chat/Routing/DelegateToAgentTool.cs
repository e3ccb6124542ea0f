using System;
using System.Collections.Generic;
using System.Linq;
using ElbeLia.AI.Chat.Agents;
using ElbeLia.AI.Utils;
using Zaldaren.ThreeSixty.Model.AI;

namespace ElbeLia.AI.Chat.Routing
{
using Agent = ElbeLia.AI.Chat.Agents.Agent;
    /// <summary>
    /// Represents the JSON arguments submitted with the built-in agent handoff tool.
    /// </summary>
    internal sealed class DelegateToAgentArgs
    {
        /// <summary>
        /// Gets the name of the agent that should handle the user's request.
        /// </summary>
        public string TargetAgent { get; init; }
    }

    /// <summary>
    /// Provides the built-in tool and evaluation logic for handing a request to another agent.
    /// </summary>
    internal sealed class DelegateToAgentTool
    {
        /// <summary>
        /// Creates the chat tool definition exposed to the specified agent.
        /// </summary>
        /// <param name="agency">The current agency.</param>
        /// <param name="currentAgent">The agent that will be allowed to invoke the tool.</param>
        public ChatTool CreateDefinition(Agency agency, Agent currentAgent)
        {
            // Returns null when there is nowhere to delegate, so callers must treat a null
            // definition as "do not offer the tool".
            var targetAgents = GetTargetAgents(agency, currentAgent);
            if (targetAgents.Count == 0)
            {
                return null;
            }

            var availableAgents = string.Join(Environment.NewLine,
                targetAgents.Select(agent => $"- {agent.Name}: {agent.Description}"));

            // The name must match the literal used in Evaluate; the description lists the same
            // agents as the schema enum so the prose and the allowed values agree.
            return new ChatTool
            {
                Name = "DelegateToAgentTool",
                Description = $"""
Delegate the user's entire current request to a different agent when that agent is better suited to handle it.
Call this tool before taking any action, as the only tool call, and do not include assistant text.
The selected agent will receive the unchanged user request and conversation history.
Do not use this tool for a subtask you can complete.

Available agents:
{availableAgents}
""",
                Parameters = CreateParameters(targetAgents),
                IsStrict = true
            };
        }

        /// <summary>
        /// Evaluates the completion to determine whether the model requested an agent handoff.
        /// </summary>
        /// <param name="completion">The raw chat completion returned by the provider.</param>
        /// <param name="agency">The current agency.</param>
        /// <param name="currentAgent">The agent that invoked the tool.</param>
        public DelegateToAgentDecision Evaluate(ChatCompletion completion, Agency agency, Agent currentAgent)
        {
            // Tool names are matched case-insensitively, so a differently cased name from the
            // provider still counts as a handoff request.
            var requestedCalls = completion.ToolCalls
                .Where(call => call.ToolName.Equals("DelegateToAgentTool", StringComparison.OrdinalIgnoreCase))
                .ToList();

            if (requestedCalls.Count == 0)
            {
                return DelegateToAgentDecision.NotRequested();
            }

            // A handoff is valid only when it is the sole tool call and the completion stopped for
            // tool calls; mixing it with other calls or text is rejected rather than partly
            // honoured.
            if (completion.FinishReason != ChatFinishReason.ToolCalls || requestedCalls.Count != 1 || completion.ToolCalls.Count != 1)
            {
                return DelegateToAgentDecision.Invalid();
            }

            // Null or unparseable arguments fall through to the null-conditional check below and
            // yield Invalid.
            var args = JsonHelper.DeserializeFromJson<DelegateToAgentArgs>(requestedCalls[0].ToolArguments);

            if (string.IsNullOrWhiteSpace(args?.TargetAgent))
            {
                return DelegateToAgentDecision.Invalid();
            }

            // Targets are recomputed here rather than trusted from the schema, so a name outside
            // the allowed, enabled set is rejected even if the provider ignored the enum.
            var targetAgent = GetTargetAgents(agency, currentAgent)
                .FirstOrDefault(agent => agent.Name.Equals(args.TargetAgent, StringComparison.OrdinalIgnoreCase));

            if (targetAgent != null)
            {
                return DelegateToAgentDecision.DelegateTo(targetAgent);
            }

            return DelegateToAgentDecision.Invalid();
        }

        /// <summary>
        /// Gets the enabled agents that can receive a handoff from the current agent.
        /// </summary>
        /// <param name="agency">The current agency.</param>
        /// <param name="currentAgent">The calling agent.</param>
        private static IReadOnlyList<Agent> GetTargetAgents(Agency agency, Agent currentAgent)
        {
            if (agency?.Agents == null)
            {
                return Array.Empty<Agent>();
            }

            // A null result means no restriction: every enabled agent except the caller is a
            // target.
            var allowedTargets = ParseDelegateTargets(currentAgent?.DelegateToAgentTargets);

            // The calling agent is always excluded by case-insensitive name, and disabled agents
            // are never offered.
            return agency.Agents
                .Where(agent => agent.IsEnabled
                                && !string.Equals(agent.Name, currentAgent?.Name, StringComparison.OrdinalIgnoreCase)
                                && (allowedTargets == null || allowedTargets.Contains(agent.Name)))
                .ToList();
        }

        /// <summary>
        /// Parses the configured comma-separated list of allowed handoff targets.
        /// </summary>
        /// <param name="delegateTargets">The configured target names, or <c>null</c> for no restriction.</param>
        private static HashSet<string> ParseDelegateTargets(string delegateTargets)
        {
            // Blank or whitespace-only configuration means no restriction, not "no targets".
            if (string.IsNullOrWhiteSpace(delegateTargets))
            {
                return null;
            }

            // Entries are trimmed and empties dropped, so "A, ,b" yields {A, b}; lookups ignore
            // case to match agent-name comparisons elsewhere.
            return delegateTargets
                .Split(',')
                .Select(target => target.Trim())
                .Where(target => target.Length > 0)
                .ToHashSet(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Creates the JSON schema exposed to the model for argument validation.
        /// </summary>
        /// <param name="targetAgents">The agents exposed as available handoff targets.</param>
        private static string CreateParameters(IReadOnlyList<Agent> targetAgents)
        {
            // Serialising the names produces a JSON array with proper escaping, e.g.
            // ["Quiz","Design"], inserted as the enum.
            var targetNames = System.Text.Json.JsonSerializer.Serialize(targetAgents.Select(agent => agent.Name));

            // additionalProperties false and required targetAgent are needed for strict mode,
            // which the definition enables.
            return $$"""
{
    "type": "object",
    "properties": {
        "targetAgent": {
            "type": "string",
            "enum": {{targetNames}},
            "description": "The agent that should handle the user's entire current request."
        }
    },
    "required": [ "targetAgent" ],
    "additionalProperties": false
}
""";
        }
    }
}
