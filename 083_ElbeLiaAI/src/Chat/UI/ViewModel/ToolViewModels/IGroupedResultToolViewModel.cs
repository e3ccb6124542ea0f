/*
 * Tool view model that collects several tool results, added one at a time asynchronously.
 */
using ElbeLia.AI.Chat.Tools;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;
internal interface IGroupedResultToolViewModel : IToolViewModel
{
   Task AddToolResultAsync(IToolResult toolResult);
}
