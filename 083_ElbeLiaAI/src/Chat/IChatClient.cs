/*
 * Chat completion contract with three entry points over a message history: a text completion, a
 * completion typed as T, and a streamed sequence of chunks. Options, activity reporting and
 * cancellation are optional on each.
 */
using ElbeLia.AI.Chat.Tools;
using ElbeLia.AI.Chat.UI.ViewModel;
using System.Text.Json.Nodes;
using Zaldaren.ThreeSixty.Model.AI;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat;

internal interface IChatClient
{
    Task<ChatResponse<string>> CompleteAsync(IEnumerable<ChatMessage> chatHistory, ChatOptions options = null, IProgress<ChatActivity> activityReporter = null, CancellationToken cancellationToken = default);
    /// <summary>
    /// The typed overload takes no activity reporter; modifySchema, when given, receives a
    /// JsonObject that it can alter.
    /// </summary>
    Task<ChatResponse<T>> CompleteAsync<T>(IEnumerable<ChatMessage> chatHistory, ChatOptions options = null, CancellationToken cancellationToken = default, Action<JsonObject> modifySchema = null);
    IAsyncEnumerable<ChatCompletionChunk> CompleteStreamingAsync(IEnumerable<ChatMessage> chatHistory, ChatOptions options = null, IProgress<ChatActivity> activityReporter = null, CancellationToken cancellationToken = default);
}
