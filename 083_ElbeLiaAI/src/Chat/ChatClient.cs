using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using ElbeLia.AI.Chat.Tools;
using ElbeLia.AI.Utils;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.AI;

namespace ElbeLia.AI.Chat;

/// <summary>
/// Sends a chat history to the model through the AI service (<see cref="IAiConnect"/>) with the options of the
/// asking agent, records the tokens it used, and hands back the answer: as text, streamed chunk by chunk, or
/// read as a <c>T</c> from a structured answer whose JSON schema is made from <c>T</c>.
/// </summary>
internal sealed class ChatClient(IAiConnect aiConnect, ISchemaGenerator schemaGenerator, TokenUsageRecorder tokenUsageRecorder) : IChatClient
{
    public async Task<ChatResponse<string>> CompleteAsync(IEnumerable<ChatMessage> chatHistory, ChatOptions options = null,
        IProgress<ChatActivity> activityReporter = null, CancellationToken cancellationToken = default)
    {
        var completion = await aiConnect.CompleteChatAsync(chatHistory.ToList(), ToCompletionOptions(options), cancellationToken)
            .ConfigureAwait(false);
        tokenUsageRecorder.Record(completion.Usage);
        return new ChatResponse<string>(completion.Content, NewMessages(completion), completion.FinishReason);
    }

    public async Task<ChatResponse<T>> CompleteAsync<T>(IEnumerable<ChatMessage> chatHistory, ChatOptions options = null,
        CancellationToken cancellationToken = default, Action<JsonObject> modifySchema = null)
    {
        var schemaJson = schemaGenerator.GenerateSchema<T>();
        if (modifySchema != null)
        {
            var schema = JsonNode.Parse(schemaJson)!.AsObject();
            modifySchema(schema);
            schemaJson = schema.ToJsonString();
        }

        var completionOptions = ToCompletionOptions(options);
        completionOptions.StructuredResponseFormat = new ChatStructuredResponseFormat
        {
            Name = typeof(T).Name,
            SchemaJson = schemaJson,
        };

        var completion = await aiConnect.CompleteChatAsync(chatHistory.ToList(), completionOptions, cancellationToken)
            .ConfigureAwait(false);
        tokenUsageRecorder.Record(completion.Usage);
        return new ChatResponse<T>(JsonHelper.DeserializeFromJson<T>(completion.Content), NewMessages(completion),
            completion.FinishReason);
    }

    /// <summary>
    /// The chunks arrive through the service's progress while the call runs and are handed on in their order
    /// once it has ended.
    /// </summary>
    public async IAsyncEnumerable<ChatCompletionChunk> CompleteStreamingAsync(IEnumerable<ChatMessage> chatHistory,
        ChatOptions options = null, IProgress<ChatActivity> activityReporter = null,
        [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        var chunks = new List<ChatCompletionChunk>();
        var completionOptions = ToCompletionOptions(options);
        completionOptions.Stream = true;
        var completion = await aiConnect.CompleteChatStreamingAsync(chatHistory.ToList(), completionOptions,
                new SynchronousProgress<ChatCompletionChunk>(chunk =>
                {
                    lock (chunks)
                    {
                        chunks.Add(chunk);
                    }
                }), cancellationToken)
            .ConfigureAwait(false);
        tokenUsageRecorder.Record(completion?.Usage);

        List<ChatCompletionChunk> received;
        lock (chunks)
        {
            received = [.. chunks];
        }

        foreach (var chunk in received)
        {
            cancellationToken.ThrowIfCancellationRequested();
            yield return chunk;
        }
    }

    private static ChatCompletionOptions ToCompletionOptions(ChatOptions options)
    {
        var completionOptions = new ChatCompletionOptions();
        if (options == null)
        {
            return completionOptions;
        }

        completionOptions.Model = options.Model;
        completionOptions.FallbackModel = options.FallbackModel;
        completionOptions.Provider = options.Provider;
        completionOptions.Temperature = options.Temperature;
        completionOptions.FrequencyPenalty = options.FrequencyPenalty;
        completionOptions.PresencePenalty = options.PresencePenalty;
        completionOptions.ReasoningEffort = options.ReasoningEffort;
        completionOptions.MaxTokens = options.MaxTokens;
        if (options.Tools != null)
        {
            completionOptions.Tools = options.Tools;
        }

        return completionOptions;
    }

    private static IReadOnlyList<ChatMessage> NewMessages(ChatCompletion completion) =>
        completion?.Choices is { Length: > 0 }
            ? [ChatMessage.CreateAssistantMessage(completion.Content, completion.ToolCalls)]
            : [];

    /// <summary>
    /// Reports on the calling thread, so every chunk is in the list when the call returns.
    /// </summary>
    private sealed class SynchronousProgress<TValue>(Action<TValue> report) : IProgress<TValue>
    {
        public void Report(TValue value) => report(value);
    }
}
