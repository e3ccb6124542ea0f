/*
 * Immutable view model for an icon button in a tool result block, bundling the command it runs,
 * its icon and its tooltip, all fixed at construction.
 */
using System.Windows.Input;
using Zaldaren.Wpf.Icons;

namespace ElbeLia.AI.Chat.UI.ViewModel
{
    internal sealed class ToolResultBlockButtonViewModel : NotifyPropertyChangedSource
    {
        public ToolResultBlockButtonViewModel(ICommand command, IconType iconType, string toolTip)
        {
            Command = command;
            IconType = iconType;
            ToolTip = toolTip;
        }

        public ICommand Command { get; }

        public IconType IconType { get; }

        public string ToolTip { get; }
    }
}
