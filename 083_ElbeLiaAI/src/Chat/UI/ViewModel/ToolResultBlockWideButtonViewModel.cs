/*
 * View model for a text button in a tool result block. The command is fixed at construction, while
 * Text and ToolTip can be changed later and raise change notifications so bound views update.
 */
using System.Windows.Input;

namespace ElbeLia.AI.Chat.UI.ViewModel
{
    internal sealed class ToolResultBlockWideButtonViewModel : NotifyPropertyChangedSource
    {
        private string? text;
        private string? toolTip;

        public ToolResultBlockWideButtonViewModel(ICommand command, string? text, string toolTip)
        {
            Command = command;
            Text = text;
            ToolTip = toolTip;
        }

        public ICommand Command { get; }

        public string? Text
        {
            get => text;
            set => SetField(ref text, value);
        }

        public string? ToolTip
        {
            get => toolTip;
            set => SetField(ref toolTip, value);
        }
    }
}
