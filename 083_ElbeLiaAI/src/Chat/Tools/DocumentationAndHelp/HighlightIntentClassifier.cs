/*
 * Sends the user's latest reply, together with the assistant's earlier highlight offer, to a
 * chat-completion service and turns the short answer into a HighlightIntent. ClassifyAsync builds
 * a three-turn conversation from BuildSystemPrompt, the offer and the reply. It logs each stage to
 * the view model's debug stream, calls the connector with a small token cap and passes the text to
 * ParseResponse. BuildSystemPrompt injects the current culture's English name so replies in the
 * user's UI language are judged by meaning. Blank input, a blank answer and any failure other than
 * cancellation all yield Other, so a highlight follows only an explicit confirmation.
 */
using System.Collections.Generic;
using System;
using Zaldaren.Configuration;
using ElbeLia.AI.Chat.Dev;
using ElbeLia.AI.Chat.UI.ViewModel;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.AI;
using Serilog;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Tools.DocumentationAndHelp;

/// <summary>
/// Classifies a follow-up user message after the assistant asked whether to highlight ribbon/status-bar controls.
/// </summary>
internal sealed class HighlightIntentClassifier
{
    /// <summary>
    /// The system prompt tells the model to emit this word for acceptance, and ParseResponse
    /// matches against this same constant, so the two must stay identical.
    /// </summary>
    internal const string ConfirmHighlightToken = "confirm_highlight";
    internal const string OtherToken = "other";

    private const string DefaultModel = "gpt-5.4-nano-2026-03-17";
    /// <summary>
    /// The cap of 16 tokens is enough for the one-word answer the prompt demands and keeps the call
    /// short.
    /// </summary>
    private const int MaxTokens = 16;

    private readonly IAiConnect aiConnect;
    private readonly ICultureSetting cultureSetting;
    private readonly ILogger logger;

    public HighlightIntentClassifier(IAiConnect aiConnect, ICultureSetting cultureSetting, ILogger logger)
    {
        this.aiConnect = aiConnect;
        this.cultureSetting = cultureSetting;
        // ForContext tags every entry written through this logger with this class as its source.
        this.logger = logger.ForContext<HighlightIntentClassifier>();
    }

    public async Task<HighlightIntent> ClassifyAsync(
        string userPrompt,
        string assistantOfferMessage,
        IChatControlViewModel chatControlViewModel,
        CancellationToken cancellationToken)
    {
        // With an empty reply or offer there is nothing to classify, so the service is not called
        // at all.
        if (string.IsNullOrWhiteSpace(userPrompt) || string.IsNullOrWhiteSpace(assistantOfferMessage))
        {
            return HighlightIntent.Other;
        }

        chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.GeneralMessage, "Highlight intent classification"));

        var systemPrompt = BuildSystemPrompt();
        // The offer goes in as an assistant turn ahead of the user turn, so the model reads the
        // reply as an answer to that offer; both texts are trimmed first.
        var messages = new List<ChatMessage>
        {
            ChatMessage.CreateSystemMessage(systemPrompt),
            ChatMessage.CreateAssistantMessage(assistantOfferMessage.Trim()),
            ChatMessage.CreateUserMessage(userPrompt.Trim())
        };

        chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.SystemMessage, systemPrompt));

        var options = new ChatCompletionOptions
        {
            Model = DefaultModel,
            PromptType = ChatPromptType.Text,
            MaxTokens = MaxTokens
        };

        chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.ChatOptions, options.ToString()));

        try
        {
            var response = await aiConnect
                .CompleteChatAsync(messages, options, cancellationToken)
                .ConfigureAwait(false);

            // A null content is treated as empty, which ParseResponse maps to Other.
            var responseText = response.Content ?? string.Empty;
            chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.RawData, "REQUEST: " + response.RawRequest));
            chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.RawData, "RESPONSE: " + response.RawResponse));
            chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.TriageResult, "HighlightIntent => " + responseText));

            logger.Information("{HighlightIntentResponse}", responseText);

            return ParseResponse(responseText);
        }
        catch (OperationCanceledException)
        {
            // Cancellation is rethrown rather than folded into Other, so the caller's cancel still
            // propagates.
            throw;
        }
        catch (Exception ex)
        {
            // Any other failure is reported only to the debug view and returns Other, so a service
            // or network error never leads to a highlight.
            chatControlViewModel.HandleDebugMessage(new DebugItem(DebugItemType.Error, "Highlight intent classification failed: " + ex.Message));
            return HighlightIntent.Other;
        }
    }

    /// <summary>
    /// Trims and lowercases the answer, then does an ordinal prefix match on the token. For example
    /// "  Confirm_Highlight." becomes "confirm_highlight." and matches, while "yes,
    /// confirm_highlight" does not start with the token and yields Other.
    /// </summary>
    internal static HighlightIntent ParseResponse(string responseText)
    {
        if (string.IsNullOrWhiteSpace(responseText))
        {
            return HighlightIntent.Other;
        }

        var normalized = responseText.Trim().ToLowerInvariant();
        if (normalized.StartsWith(ConfirmHighlightToken, StringComparison.Ordinal))
        {
            return HighlightIntent.ConfirmHighlight;
        }

        return HighlightIntent.Other;
    }

    internal string BuildSystemPrompt()
    {
        // When the setting, or its culture, is null, the prompt falls back to a fixed US English
        // label.
        var languageName = cultureSetting?.Culture?.EnglishName
            ?? "English (United States)";

        // Raw interpolated string in which only {languageName} is substituted; the two answer
        // words it names must match the tokens ParseResponse checks.
        return $"""
You classify the user's latest reply when the assistant previously offered to highlight ribbon or status-bar controls in Storyline.
The user's Storyline UI language is {languageName}. They may reply in that language, English, or a mix—classify by intent and meaning, not by matching English keywords.
Reply with ONLY one token: confirm_highlight or other.

confirm_highlight — ONLY when the user briefly accepts that specific highlight offer with no new task attached (affirmatives, please, ok, show me, etc. in any language).

other — everything else, including:
- Declining the offer (no thanks, nope, etc.).
- Any authoring command or imperative to change the project (layers, slides, shapes, triggers, etc.), short or long—for example "add layer", "duplicate layer", or "Add a new slide layer called Quiz Info to the current slide".
- Pasting or typing a doc-suggested AI Assistant example prompt to try the task instead of accepting the highlight.
- A new how-to, product question, or topic change—even if related to the same feature.
- Long multi-word sentences (never highlight confirmations).

The assistant message may include manual UI steps and an AI Assistant try-this prompt; choosing the AI prompt is other, not confirm_highlight.
""";
    }
}
