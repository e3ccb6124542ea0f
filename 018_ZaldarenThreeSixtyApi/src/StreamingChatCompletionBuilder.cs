using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zaldaren.ThreeSixty.Model.AI;

namespace Zaldaren.ThreeSixty.Api;

/// <summary>
/// Accumulates streamed chat chunks into one completion; feed chunks in arrival order, then call
/// GetChatCompletion once all are received.
/// </summary>
internal sealed class StreamingChatCompletionBuilder
{
    private readonly StringBuilder _completionContentBuilder = new StringBuilder();
    private readonly List<ChatToolCall> _completionToolCalls = new List<ChatToolCall>();

    private ChatFinishReason? _completionFinishReason;

    private string? _id;
    private ChatTokenUsage? _usage;
    private string? _model;
    private int _created;

    /// <summary>
    /// Update the builder with new <see cref="ChatCompletionChunk"/>
    /// </summary>
    public void Update(ChatCompletionChunk dataChunk)
    {
        // Usage is kept from the last chunk that carries it, so a later chunk without usage does
        // not erase it.
        if (dataChunk.Usage is not null)
        {
            _usage = dataChunk.Usage;
        }

        // Id, model and created time are overwritten by every chunk, so the last chunk's values
        // win.
        _id = dataChunk.Id;
        _model = dataChunk.Model;
        _created = dataChunk.Created;

        var completionChoice = dataChunk.Choices?.FirstOrDefault();
        var delta = completionChoice?.Delta;
        // Chunks with no choice or no delta contribute only metadata.
        if (delta is null)
        {
            return;
        }

        //if we haven't already seen at least one finish reason,
        //check if this chunk has one and set it as the finish reason
        if (_completionFinishReason is null)
        {
            if (completionChoice!.FinishReason is { } finishReason)
            {
                _completionFinishReason = finishReason;
            }
        }

        if (delta.Content is not null)
        {
            _completionContentBuilder.Append(delta.Content);
        }

        //This is how we'll accumulate our tool calls
        foreach (var deltaToolCall in delta.ToolCalls ?? [])
        {
            // A tool call whose index has not been seen yet is added as-is. This assumes indexes
            // arrive in order 0, 1, 2 and so on, so that list position matches the index.
            if (_completionToolCalls.Count <= deltaToolCall.Index)
            {
                //this is the first time we are seeing this tool call
                //add it to the list
                _completionToolCalls.Add(deltaToolCall);
            }
            else
            {
                //we've already seen this tool call, we need to update it
                //function name and arguments are strings, append the new value to the existing one
                var existingToolCall = _completionToolCalls[deltaToolCall.Index];
                // A non-null name replaces the earlier one, while argument fragments are
                // concatenated. For example, "{\"a\":" followed by "1}" gives "{\"a\":1}".
                if (deltaToolCall.Function.Name is not null)
                {
                    existingToolCall.Function.Name = deltaToolCall.Function.Name;
                }

                if (deltaToolCall.Function.Arguments is not null)
                {
                    existingToolCall.Function.Arguments += deltaToolCall.Function.Arguments;
                }
            }
        }
    }

    /// <summary>
    /// Gets the combined chat completion from all<see cref="ChatCompletionChunk"/> updates
    /// </summary>
    public ChatCompletion GetChatCompletion()
    {
        // If no chunk reported a finish reason, Stop is used.
        var completionChoice = new ChatChoice()
        {
            FinishReason = _completionFinishReason ?? ChatFinishReason.Stop,
            Message = new ChatCompletionMessage()
            {
                Content = _completionContentBuilder.ToString(),
                ToolCalls = _completionToolCalls.ToArray(),
                Role = ChatMessageRole.Assistant
            }
        };

        return new ChatCompletion
        {
            Id = _id,
            Created = _created,
            Model = _model,
            Choices = [completionChoice],
            Usage = _usage
        };
    }
}
