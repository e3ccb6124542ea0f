/*
 * Handles the user's acceptance of a mode-switch offer by validating the request and queuing a
 * confirmed switch, with the prompt to retry, on the pending mode switch service. The checks run
 * in order: confirmations blocked by the service, a missing prompt outside the mode-switcher
 * agent, a mode the agency does not allow, and a mode that is already current. Each check returns
 * a failure message worded as an instruction to the model. On success the tool returns the
 * canonical mode id, the localized name and a message saying the request will be retried.
 */
using ToolResult = ElbeLia.AI.Chat.Tools.ToolResults.ToolResult;
using System;
using System.ComponentModel;
using ElbeLia.AI.Chat.Agents;
using ElbeLia.AI.Chat.Tools.Utilities.Args;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Modes;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools.Utilities;

[Description("After the user affirms a mode-switch offer, switches chat mode and retries their original request. Pass modeId from OtherModes and the exact earlier user message text from history. Do not ask another question after calling.")]
internal sealed class ConfirmModeSwitchTool(
    IPendingModeSwitchService pendingModeSwitchService,
    IAgencyManager agencyManager) : SyncToolBase<ConfirmModeSwitchToolArgs>
{
    public override ResponseType ResponseType => ResponseType.Conversation;

    protected override IToolResult Execute(string toolCallId, ConfirmModeSwitchToolArgs args, IUndoGroup undoGroup)
    {
        // This check comes first, so while the service reports confirmations as blocked, no other
        // check runs and nothing is queued.
        if (pendingModeSwitchService.ConfirmationsBlocked)
        {
            return ToolResult.Failure("Do not switch yet. Offer the switch in text (name the target chat mode) and wait for the user to confirm before calling this tool. Do not say you are switching.");
        }

        // Whether the mode-switcher agent is the caller changes two later checks: whether a prompt
        // is required, and which modes IsSwitchableMode accepts.
        var fromSwitcher = Agency.IsModeSwitcherAgent(agencyManager.CurrentAgent);

        var originalUserPrompt = string.IsNullOrWhiteSpace(args.OriginalUserPrompt)
            ? null
            : args.OriginalUserPrompt.Trim();

        // The mode-switcher agent may confirm without a prompt, which queues a switch whose
        // OriginalUserPrompt is null. Every other agent must supply one.
        if (!fromSwitcher && originalUserPrompt is null)
        {
            return ToolResult.Failure("OriginalUserPrompt is required. Pass the exact earlier user message from chat history.");
        }

        var requestedMode = args.ModeId.ToString();
        var agency = agencyManager.CurrentAgency;

        if (agency is null || !agency.IsSwitchableMode(requestedMode, fromSwitcher))
        {
            return ToolResult.Failure($"Mode '{requestedMode}' is not available.");
        }

        // The comparison ignores case, so an id that differs only in letter case still counts as
        // the current mode.
        if (string.Equals(agency.GetCurrentModeId(), requestedMode, StringComparison.OrdinalIgnoreCase))
        {
            var localizedCurrent = TriageModesHelper.Localize(requestedMode);
            return ToolResult.Failure($"Already in {localizedCurrent} mode.");
        }

        var localized = TriageModesHelper.Localize(requestedMode);

        pendingModeSwitchService.QueueConfirmedSwitch(
            new PendingModeSwitchOffer
            {
                ModeId = requestedMode,
                OriginalUserPrompt = originalUserPrompt
            });

        return ToolResult.Success(new { modeId = requestedMode, modeName = localized },
            $"Switched to {localized}. The user's original request will be retried in that mode.");
    }
}
