namespace ElbeLia.AI.Chat.Tools;

/// <summary>
/// Marks a tool whose execution <see cref="ChatManager"/> starts on the main thread.
/// </summary>
internal interface IToolBeginsOnMainThread
{
}
