using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands;

/// <summary>
/// The program's loaded commands by name (the command class's name less "Command", or its
/// <see cref="CommandAttribute"/> name), as <see cref="Command.GetCommand(string)"/> finds them.
/// </summary>
public sealed class CommandList : ICommandList
{
    public ICommand GetCommand(string name) => Command.GetCommand(name);

    public TCommand GetCommand<TCommand>(string name) where TCommand : ICommand => (TCommand)Command.GetCommand(name);
}
