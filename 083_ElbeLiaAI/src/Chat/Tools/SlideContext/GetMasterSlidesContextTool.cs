/*
 * Chat tool that answers questions about slide masters and layouts. It asks the context provider
 * for a projection of them and wraps that as a successful conversational result. It makes no
 * edits, so the undo group and call id go unused, and its only logic is deciding whether feedback
 * masters are included.
 */
namespace ElbeLia.AI.Chat.Tools.SlideContext;

using System.ComponentModel;
using Analytics;
using Args;
using ElbeLia.AI.Chat.Agents;
using ElbeLia.AI.Chat.Context;
using Zaldaren.Undo;
using ToolResults;

[Description(
    $"Gets fuller context about the project's slide master slides and their layouts (shapes, background fill/appearance, theme colors) when the lightweight context already provided is not enough to answer. " +
    $"Request only the properties needed, and scope with ids when the question targets specific masters or layouts.")]
internal sealed class GetMasterSlidesContextTool(
    IContextProvider contextProvider,
    IAgencyManager agencyManager)
    : SyncToolBase<GetMasterSlidesContextToolArgs>
{
    public override ResponseType ResponseType => ResponseType.Conversation;

    protected override IToolResult Execute(string toolCallId, GetMasterSlidesContextToolArgs args, IUndoGroup undoGroup)
    {
        // Both conditions must hold. A null or false flag, or a disabled FeedbackMasters feature,
        // gives content masters only; for example, true with the feature off still yields false.
        var includeFeedbackMasters = args.IncludeFeedbackMasters == true
                                   && agencyManager.IsFeatureEnabled(AgencyFeature.FeedbackMasters);
        return ToolResult.Success(contextProvider.GetMasterSlidesContext(args.Ids, args.DesiredProperties, includeFeedbackMasters));
    }
}
