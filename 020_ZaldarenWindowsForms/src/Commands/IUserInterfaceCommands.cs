using System;

namespace Zaldaren.Windows.Forms.Commands
{
    /// <summary>
    /// Interface for a user interface command.
    /// </summary>
    public interface IUserInterfaceCommands
    {
        /// <summary>
        /// Occurs when an event changes.
        /// </summary>
        event EventHandler<UICommandEventArgs> EventChanged;
    }
}
