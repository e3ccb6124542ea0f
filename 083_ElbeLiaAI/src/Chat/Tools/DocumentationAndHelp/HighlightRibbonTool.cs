/*
 * Carries out a confirmed highlight offer by running an embedded "Show Me" sub-agent and then
 * showing the outcome in the current assistant chat bubble. ExecuteAsync checks UiSteps, loads the
 * agent definition and gets a prompt from BuildUserPromptAsync. That prompt holds the steps, the
 * optional question, the selected ribbon tab and a keyword-filtered highlightables catalog
 * gathered on the main thread. The sub-agent's new messages are then scanned to pair ShowMeTool
 * calls with their results. A successful result becomes a localized status message, and otherwise
 * the agent's own text is shown and failure is returned. PendingHighlightOffer holds the data of
 * an open offer, and ShowMeHighlightBounds works out the rectangle and host control to outline for
 * a highlightable, optionally widened to its sibling group or chunk.
 */
using Resources = ElbeLia.AI.Properties.Resources;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using Zaldaren.Model;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Agents;
using ElbeLia.AI.Chat.Context;
using ElbeLia.AI.Chat.Tools.DocumentationAndHelp.Args;
using ElbeLia.AI.Chat.UI.ViewModel;
using ElbeLia.AI.Properties;
using ElbeLia.AI.Utils;
using Zaldaren.ThreeSixty.Model.AI;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using Microsoft.VisualStudio.Threading;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Tools.DocumentationAndHelp;

[Description("Highlights ribbon or status-bar controls in Storyline when the user confirmed they want UI pointed out after a prior documentation answer. Pass UiSteps from the prior assistant message; optional UserQuestion for context.")]
internal sealed class HighlightRibbonTool(
    IAgencyManager agencyManager,
    IChatClient chatClient,
    IContextProvider contextProvider,
    IChatControlViewModel chatControlViewModel,
    TokenReplacer tokenReplacer,
    AiConnectImagesHelper aiConnectImagesHelper,
    IErrorReporter errorReporter,
    JoinableTaskFactory joinableTaskFactory) : AsyncToolBase<HighlightRibbonToolArgs>, IToolCommitsAssistantBubbleToHistory
{
    public override ResponseType ResponseType => ResponseType.Launch;

    protected override async Task<IToolResult> ExecuteAsync(
        string toolCallId,
        HighlightRibbonToolArgs args,
        IUndoGroup? undoGroup,
        CancellationToken cancellationToken)
    {
        // A null args object or blank UiSteps fails at once, before any agent is loaded or any UI
        // is touched.
        if (string.IsNullOrWhiteSpace(args?.UiSteps))
        {
            return ToolResults.ToolResult.Failure("UiSteps is required.");
        }

        try
        {
            // The agent definition is read from an embedded resource by name; a missing one is
            // thrown as an exception and ends in the generic failure below.
            var showMeAgent = EmbeddedAgentLoader.Load(
                "ElbeLia.AI.Chat.Agents.Embedded.ShowMeAgent.yaml",
                contextProvider);

            if (showMeAgent == null)
            {
                throw new InvalidOperationException("Show Me agent not found in resources.");
            }

            var subAgent = new SubAgent(
                showMeAgent,
                agencyManager,
                chatClient,
                contextProvider,
                tokenReplacer,
                aiConnectImagesHelper);

            var prompt = await BuildUserPromptAsync(args, cancellationToken).ConfigureAwait(false);

            // Both the agent's final text (Value) and the messages it produced during the run
            // (NewMessages) are used below to decide the outcome.
            var message = await subAgent.CompleteAsync(
                    prompt,
                    null,
                    false,
                    nameof(ShowMeTool),
                    ActivityReporter,
                    cancellationToken)
                .ConfigureAwait(false);

            // Success is judged from the ShowMeTool results inside the agent's messages, not from
            // its final text; the localized status then replaces the current assistant bubble.
            if (TryGetSuccessfulShowMeStatusMessage(message.NewMessages, out var statusMessage))
            {
                await chatControlViewModel.SetCurrentAssistantMessageAsync(statusMessage, cancellationToken)
                    .ConfigureAwait(false);
                return ToolResults.ToolResult.Success(new { highlighted = true }, "Highlight set successfully.");
            }

            // With no successful ShowMeTool result, the agent's own explanation is still shown
            // when it has one, but the tool reports failure.
            if (!string.IsNullOrWhiteSpace(message.Value))
            {
                await chatControlViewModel.SetCurrentAssistantMessageAsync(message.Value.Trim(), cancellationToken)
                    .ConfigureAwait(false);
            }

            return ToolResults.ToolResult.Failure("Could not highlight the requested ribbon control.");
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            // The error report is fire-and-forget, so reporting neither delays nor throws into the
            // returned failure result.
            errorReporter.SendSilentlyAsync(ex).Forget();
            return ToolResults.ToolResult.Failure("Could not highlight the requested ribbon control.");
        }
    }

    /// <summary>
    /// Builds the sub-agent's prompt: a fixed instruction, the trimmed UI steps and the optional
    /// question, then the current tab and a JSON catalog of candidate controls.
    /// </summary>
    private async Task<string> BuildUserPromptAsync(HighlightRibbonToolArgs args, CancellationToken cancellationToken)
    {
        var builder = new StringBuilder();
        builder.AppendLine("Highlight the first relevant ribbon or status-bar control for these UI steps:");
        builder.AppendLine();
        builder.AppendLine(args.UiSteps.Trim());

        if (!string.IsNullOrWhiteSpace(args.UserQuestion))
        {
            builder.AppendLine();
            builder.AppendLine($"Original user question: {args.UserQuestion.Trim()}");
        }

        // Everything after this runs on the main thread, which the ribbon widget access and the
        // structural cache calls below run on.
        await joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);
        GetHighlightablesTool.EnsureStructuralCachePopulated();

        // A null current form or ribbon leaves selectedTab null, and the tab line is then simply
        // omitted.
        var selectedTab = ((RibbonForm)MainFormBase.Current)?.Ribbon?.SelectedTab;
        if (selectedTab != null)
        {
            builder.AppendLine();
            builder.AppendLine($"Current ribbon tab: {HighlightableResolver.GetTabPathSegment(selectedTab)}");
        }

        // The catalog pool depends on the selected tab and is then narrowed by keywords from the
        // steps; the filter returns the whole pool when nothing matches.
        var catalog = GetHighlightablesTool.GetCatalogPool(selectedTab);
        var filteredCatalog = HighlightablesCatalogFilter.FilterForUiSteps(
            catalog,
            args.UiSteps,
            args.UserQuestion);

        var cachedJson = JsonHelper.SerializeToJson(
            GetHighlightablesTool.BuildHighlightablesJson(filteredCatalog, selectedTab));

        builder.AppendLine();
        // The catalog is preloaded so the agent can skip its own GetHighlightablesTool call unless
        // it retries after a ShowMeTool failure.
        builder.AppendLine("Preloaded highlightables catalog (LocationPath keys below include `_selectedTab` when applicable). Skip GetHighlightablesTool unless retrying after ShowMeTool failure:");
        builder.AppendLine(cachedJson);

        return builder.ToString();
    }

    /// <summary>
    /// Walks the messages in order, recording each assistant tool call's id and name, and checks
    /// every tool-result message whose id maps to ShowMeTool. A later success overwrites an earlier
    /// one. For example, if ShowMeTool fails on the first call and succeeds on a retry, the retry's
    /// status is returned.
    /// </summary>
    private static bool TryGetSuccessfulShowMeStatusMessage(
        IEnumerable<ChatMessage>? newMessages,
        out string? statusMessage)
    {
        statusMessage = null;
        if (newMessages == null)
        {
            return false;
        }

        var toolCalls = new Dictionary<string, string>();
        string? highlightStatusMessage = null;

        foreach (var message in newMessages)
        {
            if (message.Role == ChatMessageRole.Assistant && message.ToolCalls != null)
            {
                foreach (var toolCall in message.ToolCalls)
                {
                    // Indexer assignment lets a repeated call id overwrite the earlier name
                    // instead of throwing.
                    toolCalls[toolCall.Id] = toolCall.ToolName;
                }
            }

            if (message.Role != ChatMessageRole.Tool)
            {
                continue;
            }

            // Results whose call id was not seen in an earlier assistant message are skipped, as
            // are results of any other tool.
            if (!toolCalls.TryGetValue(message.ToolCallId, out var toolName) ||
                !string.Equals(toolName, nameof(ShowMeTool), StringComparison.Ordinal))
            {
                continue;
            }

            if (TryParseShowMeSuccessStatusMessage(message.Content, out var parsedStatus))
            {
                highlightStatusMessage = parsedStatus;
            }
        }

        if (highlightStatusMessage == null)
        {
            return false;
        }

        statusMessage = highlightStatusMessage;
        return true;
    }

    /// <summary>
    /// Accepts two result shapes. Content starting with "{" is read as a ShowMeToolResponse and
    /// counts only when Highlighted is true. Anything else is read as a JSON-encoded string and
    /// compared with exact literals.
    /// </summary>
    private static bool TryParseShowMeSuccessStatusMessage(
        string? content,
        out string? statusMessage)
    {
        statusMessage = null;
        if (string.IsNullOrWhiteSpace(content))
        {
            return false;
        }

        if (content.TrimStart().StartsWith("{"))
        {
            if (JsonHelper.TryDeserializeFromJson<ShowMeToolResponse>(
                    content,
                    out var structuredResponse,
                    out _) &&
                structuredResponse.Highlighted)
            {
                statusMessage = TryBuildLocalizedShowMeStatusMessage(structuredResponse);
                // Success also requires that a status message was actually produced.
                return statusMessage != null;
            }

            return false;
        }

        var value = JsonHelper.DeserializeFromJson<string>(content);
        // Only the exact success literal counts; the not-found literal and any other string all
        // return false.
        if (value == "Highlight could not be found.")
        {
            return false;
        }

        if (value == "Highlight set successfully.")
        {
            // The generic success text is used for the plain-string shape because it carries no
            // location to name.
            statusMessage = Resources.ShowMeHighlightSuccessMessage;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Falls back to the generic localized success text when the response has no LocationPath or
    /// the path no longer resolves to a live highlightable. Otherwise it builds a message for that
    /// control and the reported scope.
    /// </summary>
    private static string? TryBuildLocalizedShowMeStatusMessage(ShowMeToolResponse structuredResponse)
    {
        if (string.IsNullOrWhiteSpace(structuredResponse?.LocationPath))
        {
            return Resources.ShowMeHighlightSuccessMessage;
        }

        var highlightable = GetHighlightablesTool.TryGetLiveHighlightable(structuredResponse.LocationPath!);
        if (highlightable == null)
        {
            return Resources.ShowMeHighlightSuccessMessage;
        }

        return HighlightableResolver.BuildLocalizedHighlightChatStatusMessage(
            highlightable,
            structuredResponse.Scope);
    }
}

/// <summary>
/// Pending highlight offer after a documentation answer that included UI steps.
/// </summary>
internal sealed class PendingHighlightOffer
{
    /// <summary>
    /// null! only silences the nullability warning; nothing at runtime forces an initializer to set
    /// it.
    /// </summary>
    public string UiSteps { get; init; } = null!;

    public string? UserQuestion { get; init; }

    public string? AssistantMessage { get; init; }
}

/// <summary>
/// The rectangle to outline, paired with the host control it was taken from.
/// </summary>
internal readonly struct ShowMeHighlightBounds
{
    public Rectangle Bounds { get; init; }

    public System.Windows.Forms.Control HostControl { get; init; }

    /// <summary>
    /// Valid only with a host control and a positive width and height.
    /// </summary>
    public bool IsValid => HostControl != null && HasSize(Bounds);

    /// <summary>
    /// Defaults to Control scope, which keeps the widget's own bounds.
    /// </summary>
    internal static bool TryGet(Highlightable highlightable, out ShowMeHighlightBounds result)
    {
        return TryGet(highlightable, HighlightScope.Control, out result);
    }

    internal static bool TryGet(
        Highlightable highlightable,
        HighlightScope scope,
        out ShowMeHighlightBounds result)
    {
        // The default result is invalid, so every early false return leaves the caller an invalid
        // value.
        result = default;
        var widget = highlightable.Widget;
        if (widget == null)
        {
            return false;
        }

        var bounds = widget.Bounds;
        // A widget that has no size, or is not visible per IsInheritedVisible, cannot be outlined.
        if (!HasSize(bounds) || !widget.IsInheritedVisible)
        {
            return false;
        }

        result = new ShowMeHighlightBounds
        {
            Bounds = bounds,
            HostControl = widget.HostControl
        };

        // Without a Tab the scope is ignored and the widget's own bounds are returned as they are.
        if (highlightable.Tab == null)
        {
            return true;
        }

        // SubGroup widens to a surrounding group of command controls and Chunk widens to the whole
        // chunk. Control and any other value keep the widget's bounds.
        switch (scope)
        {
            case HighlightScope.SubGroup:
                TryExpandToSiblingGroup(widget, ref result);
                break;
            case HighlightScope.Chunk:
                TryExpandToChunk(highlightable, ref result);
                break;
            case HighlightScope.Control:
            default:
                break;
        }

        // Returns IsValid rather than true, so a widened result that has lost its host control
        // counts as failure.
        return result.IsValid;
    }

    /// <summary>
    /// Prefers the chunk's own bounds. If the chunk reports no size, it uses the union of the
    /// chunk's visible command leaves instead. If neither is usable, the widget bounds stay in
    /// place. The host falls back to the widget's host.
    /// </summary>
    private static void TryExpandToChunk(Highlightable highlightable, ref ShowMeHighlightBounds result)
    {
        if (highlightable.Chunk is not { } chunk || !chunk.IsInheritedVisible)
        {
            return;
        }

        var chunkBounds = chunk.Bounds;
        if (HasSize(chunkBounds))
        {
            result = new ShowMeHighlightBounds
            {
                Bounds = chunkBounds,
                HostControl = chunk.HostControl ?? result.HostControl
            };
            return;
        }

        if (TryUnionVisibleCommandLeaves(chunk, result.HostControl, out var accumulated, out var host, out var leafCount) &&
            leafCount > 0 &&
            HasSize(accumulated))
        {
            result = new ShowMeHighlightBounds
            {
                Bounds = accumulated,
                HostControl = host ?? result.HostControl
            };
        }
    }

    /// <summary>
    /// Walks up the ancestors and stops at a RibbonChunk or at any parent that contains a
    /// Separator. Each ancestor on the way with at least two visible, sized command leaves replaces
    /// the best result, so the outermost such ancestor wins. For example, a button in a
    /// three-button group whose parent holds a separator ends up with the union of the three
    /// buttons.
    /// </summary>
    private static void TryExpandToSiblingGroup(WidgetBase widget, ref ShowMeHighlightBounds result)
    {
        var best = result;
        var foundBetter = false;

        for (var parent = widget.ParentItem; parent != null; parent = parent.ParentItem)
        {
            if (parent is RibbonChunk || ParentHasSeparatorChild(parent))
            {
                break;
            }

            if (!TryUnionVisibleCommandLeaves(parent, widget.HostControl, out var accumulated, out var host, out var leafCount))
            {
                continue;
            }

            // One-leaf groups are skipped, since widening to them would only repeat the single
            // control.
            if (leafCount < 2 || !HasSize(accumulated))
            {
                continue;
            }

            best = new ShowMeHighlightBounds
            {
                Bounds = accumulated,
                HostControl = host ?? widget.HostControl
            };
            foundBetter = true;
        }

        if (foundBetter)
        {
            result = best;
        }
    }

    /// <summary>
    /// A Separator child marks the parent as spanning several visual groups, which is where
    /// sibling-group widening stops.
    /// </summary>
    private static bool ParentHasSeparatorChild(ParentWidgetBase parent)
    {
        foreach (WidgetBase child in parent.Items)
        {
            if (child is Separator)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Resets the out values, collects recursively and reports true once at least one leaf was
    /// counted.
    /// </summary>
    private static bool TryUnionVisibleCommandLeaves(
        ParentWidgetBase parent,
        System.Windows.Forms.Control defaultHost,
        out Rectangle union,
        out System.Windows.Forms.Control? hostControl,
        out int count)
    {
        union = Rectangle.Empty;
        hostControl = null;
        count = 0;
        AccumulateCommandLeafBounds(parent, defaultHost, ref union, ref hostControl, ref count);
        return count > 0;
    }

    /// <summary>
    /// Depth-first walk that skips separators and recurses into containers that are not commands.
    /// It counts each visible command control with a positive size. For example, leaves at
    /// (0,0,20,20) and (20,0,20,20) give the union (0,0,40,20) and a count of 2.
    /// </summary>
    private static void AccumulateCommandLeafBounds(
        ParentWidgetBase parent,
        System.Windows.Forms.Control defaultHost,
        ref Rectangle union,
        ref System.Windows.Forms.Control? hostControl,
        ref int count)
    {
        foreach (WidgetBase child in parent.Items)
        {
            if (child is Separator)
            {
                continue;
            }

            // A container that is itself an ICommandControl is treated as a single leaf and is not
            // recursed into.
            if (child is ParentWidgetBase subgroup and not ICommandControl)
            {
                AccumulateCommandLeafBounds(subgroup, defaultHost, ref union, ref hostControl, ref count);
                continue;
            }

            if (child is not ICommandControl || !child.IsInheritedVisible)
            {
                continue;
            }

            var bounds = child.Bounds;
            if (!HasSize(bounds))
            {
                continue;
            }

            count++;
            // The first leaf is assigned directly because a union with Rectangle.Empty would
            // stretch the result to include the origin.
            union = count == 1 ? bounds : Rectangle.Union(union, bounds);
            // The host stays that of the first counted leaf, or defaultHost when that leaf has
            // none.
            hostControl ??= child.HostControl ?? defaultHost;
        }
    }

    private static bool HasSize(Rectangle bounds)
    {
        return bounds.Width > 0 && bounds.Height > 0;
    }
}
