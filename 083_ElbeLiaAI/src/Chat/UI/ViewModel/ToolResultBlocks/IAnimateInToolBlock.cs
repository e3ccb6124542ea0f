namespace ElbeLia.AI.Chat.UI.ViewModel.ToolResultBlocks;

/// <summary>
/// Marks a result block that animates in when it is shown.
/// </summary>
internal interface IAnimateInToolBlock
{
}
