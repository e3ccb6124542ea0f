/*
 * Tool that returns a streaming result by id for the current agent.
 */
using ElbeLia.AI.Chat.Agents;

namespace ElbeLia.AI.Chat.Tools;
using Agent = ElbeLia.AI.Chat.Agents.Agent;

internal interface IStreamingTool
{
    IToolResult GetStreamingResult(string id, Agent currentAgent);
}
