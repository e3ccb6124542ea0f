/*
 * Names the embedded YAML resource that defines the ShowMe agent.
 */
namespace ElbeLia.AI.Chat.Agents;

internal static class EmbeddedAgents
{
    public const string ShowMe = "ElbeLia.AI.Chat.Agents.Embedded.ShowMeAgent.yaml";
}
