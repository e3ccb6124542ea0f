/*
 * Answers a no-argument tool call with the current agency's agent descriptions catalog. The agency
 * manager is resolved from the shared container on first use and cached in a field for later
 * calls.
 */
using System.ComponentModel;
using Autofac;
using Zaldaren.Configuration;
using ElbeLia.AI.Chat.Agents;
using ElbeLia.AI.Chat.Tools.Args;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools.Utilities;

[Description("Provides the current chat mode, informational Normal mode capabilities, and specialist other modes with their agents. Use this to summarize what the AI assistant can do now, explain Normal mode, or suggest a specialist mode when the request belongs elsewhere.")]
internal class AgentDescriptionsTool : SyncToolBase<EmptyToolArgs>
{
    private IAgencyManager? agencyManager;

    public override ResponseType ResponseType => ResponseType.Conversation;

    private IAgencyManager AgencyManager => agencyManager ??= ContainerFactoryBase.Container.Resolve<IAgencyManager>();

    protected override IToolResult Execute(string toolCallId, EmptyToolArgs args, IUndoGroup undoGroup)
    {
        // With no current agency, null is passed to Success, so the call still succeeds rather
        // than failing.
        return ToolResult.Success(AgencyManager.CurrentAgency?.GetAgentDescriptionsCatalog());
    }
}
