using System.Text;

namespace ElbeLia.AI.Chat.UI.ViewModel;
/// <summary>
/// Base for chat bubbles whose text may be written by a streaming thread while the UI reads it.
/// </summary>
internal abstract class ChatBubble : NotifyPropertyChangedSource
{
    
    /// <summary>
    /// Guards every read and write of messageBuilder, since chunks can arrive off the UI thread.
    /// </summary>
    protected readonly object messageLock = new();


    /// <summary>
    /// Buffer for accumulating streaming (and complete) message content.
    /// </summary>
    protected readonly StringBuilder messageBuilder = new();

    /// <summary>
    /// Gets or sets the current message content, typically applied after text streaming has completed.
    /// </summary>
    public string Message
    {
        get
        {
            lock (messageLock)
            {
                return TransformMessageForDisplay(messageBuilder.ToString());
            }
        }
        set
        {
            lock (messageLock)
            {
                messageBuilder.Clear();
                // A null value stores an empty message rather than failing.
                messageBuilder.Append(value ?? string.Empty);
            }
            // Raised outside the lock so handlers that read Message cannot deadlock against a
            // writer.
            NotifyPropertyChanged(nameof(Message));
        }
    }


    /// <summary>
    /// True iff this is the final (most-recent) bubble in the conversation.
    /// </summary>
    public bool IsLatestMessage
    {
        get => isLatestMessage;
        set => SetField(ref isLatestMessage, value, nameof(IsLatestMessage));
    }
    /// <summary>
    /// New bubbles start as latest; the owner must clear this when a newer bubble is added.
    /// </summary>
    private bool isLatestMessage = true;

    /// <summary>
    /// Transforms the message content before display.
    /// Called by the Message getter to allow derived classes to apply transformations.
    /// </summary>
    /// <param name="value">The raw message content.</param>
    /// <returns>The transformed message content for display.</returns>
    protected virtual string TransformMessageForDisplay(string value)
    {
        return value ?? string.Empty;
    }

    /// <summary>
    /// Appends a chunk of streaming text.
    /// </summary>
    public virtual void AppendMessage(string chunk)
    {
        lock (messageLock)
        {
            // Raises change notification on every chunk, so the displayed text refreshes per
            // chunk.
            messageBuilder.Append(chunk);
        }
        NotifyPropertyChanged(nameof(Message));
    }

    /// <summary>
    /// Called when text streaming has finished.
    /// Override to perform post-stream processing.
    /// </summary>
    /// <param name="message">The complete message content.</param>
    public virtual void NotifyStreamingComplete(string message)
    {
    }

    /// <summary>
    /// Gets the raw stored message content (untransformed).
    /// </summary>
    /// <returns>The raw, internally-stored message string.</returns>
    internal string GetStoredMessage()
    {
        lock (messageLock)
        {
            // Skips TransformMessageForDisplay, returning exactly what was set or appended.
            return messageBuilder.ToString();
        }
    }
}
