/*
 * Exposes the EventChanged event of the shared Instances.UICommands object as
 * IUserInterfaceCommands. Handlers are attached to and detached from that object directly, and the
 * wrapper holds no state of its own.
 */
using System;

namespace Zaldaren.Windows.Forms.Commands
{
    internal sealed class UserInterfaceCommandsWrapper : IUserInterfaceCommands
    {
        public UserInterfaceCommandsWrapper()
        {
        }

        public event EventHandler<UICommandEventArgs> EventChanged
        {
            add => Instances.UICommands.EventChanged += value;
            remove => Instances.UICommands.EventChanged -= value;
        }
    }
}
