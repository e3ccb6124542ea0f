/*
 * Combines button, command and label contracts with an awaitable ExecuteAsync.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Zaldaren.Wpf;

namespace Zaldaren.ThreeSixty.Design.ViewModel
{
    public interface IAsyncButton : IButton, ICommand, ILabel
    {
        Task ExecuteAsync();
    }
}
