/*
 * Marks a tool view model that has a synchronous initialization step.
 */
namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;

internal interface INeedsInitialization
{
   void Initialize();
}
