/*
 * Read-only state for a tool message control: text, visibility, tab stop, busy flags and animation
 * settings.
 */
namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;

internal interface IMessageControlViewModel
{
   string Message { get; }
   bool IsMessageTabStoppable { get; }
   bool MessageVisible { get; }
   bool IsWorking { get; }
   bool IsStatusShimmering { get; }
   bool ActivityAnimationEnabled { get; }
}
