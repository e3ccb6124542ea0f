/*
 * Answers documentation questions by running a separate streaming chat completion and writing its
 * Markdown answer into the current assistant message. ExecuteAsync checks Query, loads an agent
 * definition from YAML and sends three messages: the agent's instructions, a language instruction
 * and the question. Each streamed chunk passes through a citation stream processor, then a UTM
 * sanitizing step, before its delta is appended to the view model. Once the stream ends, the
 * finished message is read back, sanitized in full, and rewritten only if that changed it. The
 * tool result reports only completion or failure; the answer itself lives in the chat message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reactive;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Configuration;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Chat.UI.ViewModel;
using ElbeLia.AI.Chat.Workflows;
using Zaldaren.ThreeSixty.Model.AI;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools.Documentation
{
    using ToolResult = ElbeLia.AI.Chat.Tools.ToolResults.ToolResult;
    [Description("Web search for Zaldaren documentation (vendor.example / vendorsupport.example). " +
        "**Information requests:** call immediately for substantive Storyline or Zaldaren how-to or product-fact questions—do **not** answer from model knowledge first. " +
        "**Action requests on Fallback:** call **only after** the user confirms they want how-to information about doing the task themselves; do **not** call on the first turn for a pure in-project authoring imperative. " +
        "Pass Query and optional ContextSummary. Streams Markdown into the chat; tool return is only completion—do not duplicate the streamed text.")]
    internal sealed class DocumentationSearchTool : AsyncToolBase<DocumentationSearchToolArgs>
    {
        // ReSharper disable once InconsistentNaming
        internal const string RootZaldaren = DocumentationSearchDomains.RootZaldaren;

        // ReSharper disable once InconsistentNaming
        internal const string RootZaldarenSupport = DocumentationSearchDomains.RootZaldarenSupport;
        /// <summary>
        /// Loaded again on each call. A null load throws instead of returning a failure result.
        /// </summary>
        private const string AgentResourceName = "ElbeLia.AI.Chat.Tools.Documentation.DocumentationSearchAgent.yaml";

        /// <summary>
        /// Appended after the question in both forms of the user message, so the citation format is
        /// requested on every call.
        /// </summary>
        private const string LinkFormatInstructions =
            "Format: cite allowed-domain pages inline using Markdown links [Article Title](https://article-url). " +
            "When official docs describe doing this with Storyline AI Assistant (or other built-in AI), search for that and recommend it first; " +
            "if AI alone answers the question, prefer that over long manual-only steps.";

        private readonly IChatClient chatClient;
        private readonly IChatControlViewModel chatControlViewModel;
        private readonly IChatAnalyticsReporter analyticsReporter;
        private readonly ICultureSetting cultureSetting;

        public override ResponseType ResponseType => ResponseType.Conversation;

        public DocumentationSearchTool(
            IChatClient chatClient,
            IChatControlViewModel chatControlViewModel,
            IChatAnalyticsReporter analyticsReporter,
            ICultureSetting cultureSetting)
        {
            this.chatClient = chatClient;
            this.chatControlViewModel = chatControlViewModel;
            this.analyticsReporter = analyticsReporter;
            this.cultureSetting = cultureSetting;
        }

        protected override async Task<IToolResult> ExecuteAsync(
            string toolCallId,
            DocumentationSearchToolArgs args,
            IUndoGroup undoGroup,
            CancellationToken cancellationToken)
        {
            // args?.Query also covers a null args object. A blank query returns a failure result
            // before anything is loaded or streamed.
            if (string.IsNullOrWhiteSpace(args?.Query))
            {
                return ToolResult.Failure("Query is required.");
            }

            var loaded = WorkflowAgent.LoadFromYaml(AgentResourceName);
            if (loaded is null)
            {
                // Thrown outside the try block, so the general catch does not turn it into a
                // failure result; it reaches the caller.
                throw new InvalidOperationException("Documentation search agent not found in resources.");
            }

            var userContent = string.IsNullOrWhiteSpace(args.ContextSummary)
                ? string.Format(
                    CultureInfo.InvariantCulture,
                    "{0}\n\n{1}",
                    args.Query.Trim(),
                    LinkFormatInstructions)
                : string.Format(
                    CultureInfo.InvariantCulture,
                    "Context:\n{0}\n\nQuestion:\n{1}\n\n{2}",
                    args.ContextSummary.Trim(),
                    args.Query.Trim(),
                    LinkFormatInstructions);

            // Order matters here: the agent instructions come first, then the language rule, then
            // the user content as the only user message.
            var messages = new List<ChatMessage>(3)
            {
                ChatMessage.CreateSystemMessage(loaded.Instructions),
                ChatMessage.CreateSystemMessage(BuildLanguageSystemMessage(cultureSetting)),
                ChatMessage.CreateUserMessage(userContent)
            };

            // The with-expression produces a copy, so the loaded agent's Options keep their
            // original values. Only this request drops the three sampling settings.
            var chatOptions = loaded.Options with
            {
                Temperature = null,
                FrequencyPenalty = null,
                PresencePenalty = null,
            };

            try
            {
                // Created for each call, so the PresentedUrls it reports cover only this answer.
                var citationProcessor = new DocumentationCitationStreamProcessor();
                // Shared across every AppendCitationChunkAsync call, so the UTM sanitizing can see
                // text carried over from earlier chunks.
                var utmStreamBuffer = new StringBuilder();
                // Holds the raw model text, before any processing. It is used only by the
                // empty-answer check below.
                var accumulated = new StringBuilder();
                await foreach (var chunk in chatClient
                                   .CompleteStreamingAsync(messages, chatOptions, cancellationToken: cancellationToken)
                                   .ConfigureAwait(false))
                {
                    // Empty chunks skip both the processor and the view model.
                    if (string.IsNullOrEmpty(chunk.Content))
                    {
                        continue;
                    }

                    accumulated.Append(chunk.Content);
                    var processed = citationProcessor.ProcessChunk(chunk.Content);
                    await AppendCitationChunkAsync(utmStreamBuffer, processed, cancellationToken).ConfigureAwait(false);
                }

                // Emits any text the processor still holds. This must come before the completion
                // notice so the tail reaches the message.
                var flushed = citationProcessor.Flush();
                await AppendCitationChunkAsync(utmStreamBuffer, flushed, cancellationToken).ConfigureAwait(false);

                var raw = await chatControlViewModel
                                .NotifyAssistantMessageAppendsCompleteAsync(cancellationToken)
                                .ConfigureAwait(false); // current assistant message is the data source
                var markdown = raw.Trim();
                // The full pass runs on the whole trimmed message, after the per-chunk passes. The
                // Ordinal comparison below updates the message only when the text actually
                // changed.
                var finalMarkdown = DocumentationCitationProcessor.SanitizeFull(markdown);
                if (!string.Equals(finalMarkdown, markdown, StringComparison.Ordinal))
                {
                    await chatControlViewModel
                        .SetCurrentAssistantMessageAsync(finalMarkdown, cancellationToken)
                        .ConfigureAwait(false);
                    markdown = finalMarkdown;
                }

                // Both the raw stream and the final message must contain non-whitespace text. A
                // model that streams only spaces yields a failure, even though the message was
                // already marked complete.
                if (string.IsNullOrWhiteSpace(accumulated.ToString()) || string.IsNullOrWhiteSpace(markdown))
                {
                    return ToolResult.Failure("The documentation lookup returned no answer.");
                }

                // Reached only on success, so failed or empty lookups report no sources.
                analyticsReporter.TrackFallbackDocumentationSourcesPresented(
                    citationProcessor.PresentedUrls);

                return ToolResult.Success(
                    new { Completed = true },
                    "Documentation lookup completed.");
            }
            catch (OperationCanceledException)
            {
                // Rethrown so that cancellation is not turned into a failure result by the general
                // catch below.
                throw;
            }
            catch (Exception ex)
            {
                // Any other error from streaming or from the view model becomes a failure result
                // carrying the exception message.
                return ToolResult.Failure(
                    string.Format(CultureInfo.InvariantCulture, "Documentation lookup failed: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Internal and static, so it can be called without a tool instance. A null setting throws
        /// ArgumentNullException.
        /// </summary>
        internal static string BuildLanguageSystemMessage(ICultureSetting cultureSetting)
        {
            if (cultureSetting == null)
            {
                throw new ArgumentNullException(nameof(cultureSetting));
            }

            // Uses the culture's English name. For example, de-DE gives "Respond in German
            // (Germany). Write the entire answer in that language."
            return string.Format(
                CultureInfo.InvariantCulture,
                "Respond in {0}. Write the entire answer in that language.",
                cultureSetting.Culture.EnglishName);
        }

        /// <summary>
        /// Runs the processed text through the UTM sanitizer with the shared buffer. It appends
        /// only a non-empty delta, so chunks the sanitizer holds back produce no view-model call.
        /// </summary>
        private async Task AppendCitationChunkAsync(
            StringBuilder utmStreamBuffer,
            string processed,
            CancellationToken cancellationToken)
        {
            var streamDelta =
                DocumentationCitationProcessor.AppendStreamingUtmSanitizedDelta(utmStreamBuffer, processed);
            if (!string.IsNullOrEmpty(streamDelta))
            {
                await chatControlViewModel.AppendCurrentAssistantMessageAsync(streamDelta, cancellationToken)
                    .ConfigureAwait(false);
            }
        }
    }
}
