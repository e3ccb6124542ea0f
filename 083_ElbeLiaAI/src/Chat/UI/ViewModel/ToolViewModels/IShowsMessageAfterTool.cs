namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;

/// <summary>
/// Marks a tool view after which the assistant's message is shown.
/// </summary>
internal interface IShowsMessageAfterTool
{
}
