/*
 * Base view model for tool results whose arguments arrive as JSON chunks. AppendToolArg feeds each
 * chunk to a streaming parser, which calls the setters registered for named properties. When a
 * registered setter changes its value, the view model raises ContentAdded.
 */
using Zaldaren.Wpf.Icons;
using System;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolResultBlocks;

internal class MessageResultBlockViewModel : NotifyPropertyChangedSource, IStreamingToolResultBlock
{
    /// <summary>
    /// Protected so that subclasses can register further properties on the same parser.
    /// </summary>
    protected readonly StreamingJsonParser streamingJsonParser = new();
    private string message = string.Empty;
    
    public string? Id { get; init; }

    public event EventHandler? ContentAdded;

    public string? Message
    {
        get => message;
        set
        {
            if (SetField(ref message, value))
            {
                OnContentAdded();
            }
        }
    }

    public MessageResultBlockViewModel()
    {
        streamingJsonParser.AddStreamingProperty(nameof(Message), value => Message = value);
    }

    public void AppendToolArg(string toolArgChunk)
    {
        streamingJsonParser.AppendJson(toolArgChunk);
    }

    protected void OnContentAdded()
    {
        ContentAdded?.Invoke(this, EventArgs.Empty);
    }

}
