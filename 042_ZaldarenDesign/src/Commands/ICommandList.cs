/*
 * Looks up commands by name, either untyped or as a given ICommand subtype.
 */
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands;

public interface ICommandList
{
    ICommand GetCommand(string name);
    TCommand GetCommand<TCommand>(string name) where TCommand : ICommand;
}
