/*
 * Event data carrying the single ICommand an event concerns.
 */
namespace Zaldaren.Windows.Forms;

public sealed class CommandEventArgs : System.EventArgs
{
    public CommandEventArgs(ICommand command)
    {
        Command = command;
    }

    public ICommand Command { get; }
}
