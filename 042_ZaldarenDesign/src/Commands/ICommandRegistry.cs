/*
 * Looks up commands by name, or by type alone through GetCommand<T>, which takes no name.
 */
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands
{
    public interface ICommandRegistry
    {
        ICommand GetCommand(string name);
        T GetCommand<T>();
    }
}
