namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;

/// <summary>
/// Marks a tool view model whose card widens the assistant's bubble with an animation when it is shown.
/// </summary>
internal interface IAnimateInToolViewModel
{
}
