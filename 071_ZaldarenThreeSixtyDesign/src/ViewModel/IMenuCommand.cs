using System.Windows.Input;

namespace Zaldaren.ThreeSixty.Design.ViewModel
{
    /// <summary>
    /// Represents a concrete functional context menu command.
    /// </summary>
    public interface IMenuCommand : IMenuItem
    {
        /// <summary>
        /// Gets the display name of this item.
        /// </summary>
        string Text { get; }

        /// <summary>
        /// Gets the command which will be executed if this item is clicked.
        /// </summary>
        ICommand Command { get; }

        /// <summary>
        /// Reports whether the command can currently be invoked.
        /// </summary>
        bool IsEnabled { get; }
    }
}
