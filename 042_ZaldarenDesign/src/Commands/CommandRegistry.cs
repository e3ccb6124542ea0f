using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands
{
    /// <summary>
    /// The command set as the program's services ask for it: the commands the program loaded, by
    /// name or by class, through <see cref="Command"/>.
    /// </summary>
    public sealed class CommandRegistry : ICommandRegistry
    {
        public ICommand GetCommand(string name) => Command.GetCommand(name);

        public T GetCommand<T>() => Command.GetCommand<T>();
    }
}
