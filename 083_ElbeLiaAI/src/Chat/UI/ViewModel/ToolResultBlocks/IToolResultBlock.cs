namespace ElbeLia.AI.Chat.UI.ViewModel.ToolResultBlocks;

/// <summary>
/// A block of a tool's result shown in the chat.
/// </summary>
internal interface IToolResultBlock
{
}
