namespace ElbeLia.AI.Chat.UI.ViewModel.StaticViewModels;

/// <summary>
/// A fixed view of the chat panel (example prompts, experimental features).
/// </summary>
internal interface IStaticViewModel
{
}
