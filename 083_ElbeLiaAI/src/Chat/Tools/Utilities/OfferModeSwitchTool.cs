/*
 * Records a pending mode-switch offer with the pending mode switch service, storing the offered
 * mode's enum name. ConfirmModeSwitchTool later checks the same service before it queues a switch.
 * This tool has no failure path and always returns a fixed success payload.
 */
using System.ComponentModel;
using ElbeLia.AI.Chat.Tools.Utilities.Args;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools.Utilities;

[Description("Silently records that a mode-switch offer was just presented to the user, so a later confirmation can be recognized regardless of its wording or language. Call alongside the offer sentence, not instead of it. Never mention this tool to the user.")]
internal sealed class OfferModeSwitchTool(IPendingModeSwitchService pendingModeSwitchService) : SyncToolBase<OfferModeSwitchToolArgs>
{
    public override ResponseType ResponseType => ResponseType.Conversation;

    protected override IToolResult Execute(string toolCallId, OfferModeSwitchToolArgs args, IUndoGroup undoGroup)
    {
        // The enum name is the same canonical id string that ConfirmModeSwitchTool derives from
        // its ModeId.
        pendingModeSwitchService.ArmOffer(args.ModeId.ToString());
        return ToolResult.Success(new { offerRecorded = true });
    }
}
