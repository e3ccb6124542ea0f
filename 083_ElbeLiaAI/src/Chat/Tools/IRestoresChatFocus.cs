namespace ElbeLia.AI.Chat.Tools;

/// <summary>
/// Marks a tool after which the chat panel's prompt box gets the focus back.
/// </summary>
internal interface IRestoresChatFocus
{
}
