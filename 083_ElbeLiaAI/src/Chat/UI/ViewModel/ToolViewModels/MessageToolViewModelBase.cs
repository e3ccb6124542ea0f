/*
 * Turns streamed tool-argument JSON into a bindable Message. AppendToolArg passes each chunk to
 * the shared parser. The parser calls back into the Message setter for the "Message" property.
 * That setter raises ContentAdded.
 */
using System;

using Zaldaren.Design.UI;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;

/// <summary>Base view model for AI tools that emit a markdown <c>Message</c>.</summary>
internal abstract class MessageToolViewModelBase : ToolViewModelBase, IStreamingToolViewModel
{
  protected readonly StreamingJsonParser streamingJsonParser = new();
  public event EventHandler? ContentAdded;
  public override string Title => string.Empty;
  public string Id { get; protected set; }

  public string Message
  {
    get => message;
    set
    {
      // ContentAdded fires only when SetField reports a change, so identical repeated parser
      // callbacks stay silent.
      if (SetField(ref message, value))
      {
        OnContentAdded();
      }
    }
  }

  private string message = string.Empty;

  protected MessageToolViewModelBase(IStorylineContext storylineContext, IUndoGroup undoGroup)
    : base(storylineContext, undoGroup)
  {
    streamingJsonParser.AddStreamingProperty("Message", value => Message = value);
  }

  public void AppendToolArg(string? toolArgChunk)
  {
    streamingJsonParser.AppendJson(toolArgChunk);
  }

  protected void OnContentAdded()
  {
    ContentAdded?.Invoke(this, EventArgs.Empty);
  }
}
