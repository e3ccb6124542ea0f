using ElbeLia.AI.Chat.Tools;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;
internal interface IGroupedResultToolViewModel : IToolViewModel
{
   Task AddToolResultAsync(IToolResult toolResult);
}
