/*
 * Answers documentation questions with one streamed request to a chat model, using an agent
 * definition loaded from an embedded YAML resource, and writes the answer straight into the
 * current assistant message. The request carries the agent's instructions, a language instruction
 * from the culture setting, an environment description, and the question followed by a fixed
 * format reminder. Each streamed chunk goes first through DocumentationCitationStreamProcessor,
 * then through the UTM-sanitizing buffer, and only the new text is appended to the chat view
 * model. When the stream ends, the whole message is sanitized again and replaced if that changed
 * it. The tool result itself only reports success or failure.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using Zaldaren.Configuration;
using ElbeLia.AI.Chat.Context;
using ElbeLia.AI.Chat.Tools.DocumentationAndHelp.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Chat.UI.ViewModel;
using ElbeLia.AI.Chat.Workflows;
using ElbeLia.AI.Properties;
using Zaldaren.ThreeSixty.Model.AI;
using Zaldaren.Undo;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Tools.DocumentationAndHelp;
using ToolResult = ElbeLia.AI.Chat.Tools.ToolResults.ToolResult;

[Description(
    "Web search for Zaldaren documentation (zaldaren.com / zaldarensupport.com). "
    + "**Information requests:** call immediately for substantive Storyline or Zaldaren how-to or product-fact questions—do **not** answer from model knowledge first. "
    + "**Action requests on Fallback:** call **only after** the user confirms they want how-to information about doing the task themselves; do **not** call on the first turn for a pure in-project authoring imperative. "
    + "Pass Query and optional ContextSummary. Streams Markdown into the chat; tool return is only completion—do not duplicate the streamed text.")]
internal sealed class DocumentationSearchTool : AsyncToolBase<DocumentationSearchToolArgs>, IToolCommitsAssistantBubbleToHistory
{
    internal const string RootZaldaren = "zaldaren.com";
    internal const string RootZaldarenSupport = "zaldarensupport.com";
    private const string AgentResourceName = "ElbeLia.AI.Chat.Tools.DocumentationAndHelp.DocumentationSearchAgent.yaml";

    private readonly IChatClient chatClient;
    private readonly IChatControlViewModel chatControlViewModel;
    private readonly IChatAnalyticsReporter analyticsReporter;
    private readonly ICultureSetting cultureSetting;
    private readonly IAssistantEnvironmentContextProvider assistantEnvironmentContextProvider;

    public override Analytics.ResponseType ResponseType => Analytics.ResponseType.Conversation;

    public DocumentationSearchTool(
        IChatClient chatClient,
        IChatControlViewModel chatControlViewModel,
        IChatAnalyticsReporter analyticsReporter,
        ICultureSetting cultureSetting,
        IAssistantEnvironmentContextProvider assistantEnvironmentContextProvider)
    {
        this.chatClient = chatClient;
        this.chatControlViewModel = chatControlViewModel;
        this.analyticsReporter = analyticsReporter;
        this.cultureSetting = cultureSetting;
        this.assistantEnvironmentContextProvider = assistantEnvironmentContextProvider;
    }

    protected override async Task<IToolResult> ExecuteAsync(
        string toolCallId,
        DocumentationSearchToolArgs args,
        IUndoGroup undoGroup,
        CancellationToken cancellationToken)
    {
        // A missing or blank query fails before any model call.
        if (string.IsNullOrWhiteSpace(args?.Query))
        {
            return ToolResult.Failure("Query is required.");
        }

        // This lookup sits outside the try below, so a missing resource throws rather than
        // becoming a failed result.
        var agent = WorkflowAgent.LoadFromYaml(AgentResourceName);
        if (agent is null)
        {
            throw new InvalidOperationException("Documentation search agent not found in resources.");
        }

        var formatReminder = BuildFormatReminder();
        // With a context summary, labelled Context and Question sections keep the two apart.
        // Either way, the format reminder comes last.
        var userContent = string.IsNullOrWhiteSpace(args.ContextSummary)
            ? string.Format(CultureInfo.InvariantCulture, "{0}\n\n{1}", args.Query.Trim(), formatReminder)
            : string.Format(
                CultureInfo.InvariantCulture,
                "Context:\n{0}\n\nQuestion:\n{1}\n\n{2}",
                args.ContextSummary.Trim(),
                args.Query.Trim(),
                formatReminder);

        var messages = BuildChatHistory(agent, userContent);

        // Temperature and both penalties are set to null for this request; the agent's other
        // options are kept.
        var options = agent.Options with
        {
            Temperature = null,
            FrequencyPenalty = null,
            PresencePenalty = null
        };

        try
        {
            var citationProcessor = new DocumentationCitationStreamProcessor();
            // utmStreamBuffer holds the sanitized text sent so far, which the delta is computed
            // against. accumulated keeps the raw model output only to detect an empty answer.
            var utmStreamBuffer = new StringBuilder();
            var accumulated = new StringBuilder();
            {
                ReportChatActivity(Resources.AiChatActivitySearchingDocumentation);

                await foreach (var chunk in chatClient.CompleteStreamingAsync(messages, options, ActivityReporter, cancellationToken).ConfigureAwait(false))
                {
                    if (!string.IsNullOrEmpty(chunk.Content))
                    {
                        accumulated.Append(chunk.Content);
                        // Citation processing runs before UTM sanitizing and may hold back an
                        // unfinished link until later chunks complete it.
                        var processed = citationProcessor.ProcessChunk(chunk.Content);
                        await AppendCitationChunkAsync(utmStreamBuffer, processed, cancellationToken).ConfigureAwait(false);
                    }
                }
            }

            // Must follow the stream's end, or text held inside an unfinished link would never
            // reach the chat.
            var flushed = citationProcessor.Flush();
            await AppendCitationChunkAsync(utmStreamBuffer, flushed, cancellationToken).ConfigureAwait(false);

            var finalText = (await chatControlViewModel.NotifyAssistantMessageAppendsCompleteAsync(cancellationToken).ConfigureAwait(false)).Trim();
            // Also removes a parameter at the very end of the text, which the streaming pass
            // leaves, and replaces text that earlier deltas sent before sanitizing removed it.
            var finalMarkdown = DocumentationCitationProcessor.SanitizeFull(finalText);
            if (!string.Equals(finalMarkdown, finalText, StringComparison.Ordinal))
            {
                await chatControlViewModel.SetCurrentAssistantMessageAsync(finalMarkdown, cancellationToken).ConfigureAwait(false);
                finalText = finalMarkdown;
            }

            // Both the raw stream and the final message must contain more than whitespace.
            if (string.IsNullOrWhiteSpace(accumulated.ToString()) || string.IsNullOrWhiteSpace(finalText))
            {
                return ToolResult.Failure("The documentation lookup returned no answer.");
            }

            // Reports normalized cited URLs without duplicates, in first-seen order.
            analyticsReporter.TrackFallbackDocumentationSourcesPresented(citationProcessor.PresentedUrls);

            return ToolResult.Success(new { value = true }, "Documentation lookup completed.");
        }
        catch (OperationCanceledException)
        {
            // Rethrown so that cancellation is not turned into a failed result by the catch below.
            throw;
        }
        catch (Exception ex)
        {
            return ToolResult.Failure(
                string.Format(CultureInfo.InvariantCulture, "Documentation lookup failed: {0}", ex.Message));
        }
    }

    internal static string BuildFormatReminder() =>
        "Format: cite allowed-domain pages inline using Markdown links [Article Title](https://article-url). "
        + "The user is already in Storyline AI Assistant. When official docs describe doing this with AI Assistant "
        + "(or other built-in AI), search for that and **lead your answer with it first**—a short example prompt they can send in this chat; "
        + "then manual UI steps only if still needed. If AI alone answers the question, prefer that over long manual-only steps. "
        + "Never say \"if you have access to AI Assistant\", \"if available\", or \"if enabled\"—they are already in this chat.";

    internal static string BuildLanguageSystemMessage(ICultureSetting cultureSetting)
    {
        if (cultureSetting is null)
        {
            throw new ArgumentNullException(nameof(cultureSetting));
        }

        // EnglishName gives the language in English, e.g. "German (Germany)" for de-DE.
        return string.Format(
            CultureInfo.InvariantCulture,
            "Respond in {0}. Write the entire answer in that language.",
            cultureSetting.Culture.EnglishName);
    }

    /// <summary>
    /// Each call builds a fresh history with no earlier chat turns: three system messages, then the
    /// user message.
    /// </summary>
    internal List<ChatMessage> BuildChatHistory(WorkflowAgent agent, string userContent) =>
    [
        ChatMessage.CreateSystemMessage(agent.Instructions),
        ChatMessage.CreateSystemMessage(BuildLanguageSystemMessage(cultureSetting)),
        ChatMessage.CreateSystemMessage(assistantEnvironmentContextProvider.BuildSystemMessage()),
        ChatMessage.CreateUserMessage(userContent)
    ];

    private async Task AppendCitationChunkAsync(
        StringBuilder utmStreamBuffer,
        string processed,
        CancellationToken cancellationToken)
    {
        var delta = DocumentationCitationProcessor.AppendStreamingUtmSanitizedDelta(utmStreamBuffer, processed);
        // Empty deltas are skipped, e.g. while the citation processor is holding an unfinished
        // link.
        if (!string.IsNullOrEmpty(delta))
        {
            await chatControlViewModel.AppendCurrentAssistantMessageAsync(delta, cancellationToken)
                .ConfigureAwait(false);
        }
    }
}
