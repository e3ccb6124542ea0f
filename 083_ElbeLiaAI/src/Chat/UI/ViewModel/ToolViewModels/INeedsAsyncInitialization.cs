/*
 * Marks a tool view model that has an awaited initialization step.
 */
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;

internal interface INeedsAsyncInitialization
{
   Task InitializeAsync();
}
