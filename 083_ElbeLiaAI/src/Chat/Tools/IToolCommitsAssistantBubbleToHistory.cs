namespace ElbeLia.AI.Chat.Tools;

/// <summary>
/// Marks a tool whose assistant bubble text is kept in the chat history as the assistant's message.
/// </summary>
internal interface IToolCommitsAssistantBubbleToHistory
{
}
