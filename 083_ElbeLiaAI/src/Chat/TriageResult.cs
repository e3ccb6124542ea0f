/*
 * Pairs an agent name with a triage confidence score.
 */
using ElbeLia.AI.Chat.Agents;

namespace ElbeLia.AI.Chat
{
    public class TriageResult
    {
        public string AgentName { get; set; }
        public float Confidence { get; set; }
        /// <summary>
        /// P1 shows one decimal percent: 0.875 becomes about "87.5%".
        /// </summary>
        public override string ToString() => $"{AgentName} ({Confidence:P1})";
    }
}
