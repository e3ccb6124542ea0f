using ElbeLia.AI.Chat.Agents;

namespace ElbeLia.AI.Chat.Routing
{
using Agent = ElbeLia.AI.Chat.Agents.Agent;
    /// <summary>
    /// Represents the result of evaluating the built-in agent handoff request.
    /// </summary>
    internal sealed class DelegateToAgentDecision
    {
        /// <summary>
        /// Instances come only from the three factory methods, so IsRequested false always pairs
        /// with a null TargetAgent.
        /// </summary>
        private DelegateToAgentDecision(bool isRequested, Agent targetAgent)
        {
            IsRequested = isRequested;
            TargetAgent = targetAgent;
        }

        /// <summary>
        /// Gets a value indicating whether the current agent requested an agent handoff.
        /// </summary>
        public bool IsRequested { get; }

        /// <summary>
        /// Gets a value indicating whether the handoff request can be carried out.
        /// </summary>
        public bool IsValid => TargetAgent != null;

        /// <summary>
        /// Gets the target agent when <see cref="IsValid"/> is <c>true</c>.
        /// </summary>
        public Agent TargetAgent { get; }

        /// <summary>
        /// Creates a decision indicating that no handoff was requested.
        /// </summary>
        public static DelegateToAgentDecision NotRequested()
        {
            return new DelegateToAgentDecision(false, null);
        }

        /// <summary>
        /// Creates a decision indicating that a handoff was requested but cannot be carried out.
        /// </summary>
        public static DelegateToAgentDecision Invalid()
        {
            // IsRequested true with a null target lets callers tell a rejected handoff apart from
            // no handoff at all.
            return new DelegateToAgentDecision(true, null);
        }

        /// <summary>
        /// Creates a decision indicating that the handoff should be delegated to the specified agent.
        /// </summary>
        /// <param name="targetAgent">The agent that will continue handling the conversation.</param>
        public static DelegateToAgentDecision DelegateTo(Agent targetAgent)
        {
            return new DelegateToAgentDecision(true, targetAgent);
        }
    }
}
