/*
 * Lets a tool view model receive the final message when streaming ends.
 */
namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;

internal interface INotifyStreamingComplete
{
   void NotifyStreamingComplete(string message);
}
