namespace ElbeLia.AI.Chat.UI.ViewModel;

/// <summary>
/// The data context of the chat's information header (<see cref="View.AiChatInfoHeader"/>), whose markup
/// shows fixed text only.
/// </summary>
internal sealed class AiChatInfoHeaderViewModel
{
}
