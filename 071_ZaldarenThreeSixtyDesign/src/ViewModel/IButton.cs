using System.Windows.Input;

namespace Zaldaren.ThreeSixty.Design.ViewModel
{
    /// <summary>
    /// A label that runs a command when clicked.
    /// </summary>
    public interface IButton : ICommand, ILabel
    {
    }
}
