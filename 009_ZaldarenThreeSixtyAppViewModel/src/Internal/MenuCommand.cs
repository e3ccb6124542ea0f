/*
 * A fixed menu entry that pairs display text with a command. Text, command and enabled state are
 * set once at construction, and the two-argument constructor makes the entry enabled.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    using System.Windows.Input;

    internal sealed class MenuCommand : MenuCommandBase
    {
        public override string Text { get; }
        public override ICommand Command { get; }

        public override bool IsEnabled { get; }

        public MenuCommand(string text, ICommand command) : this(text, command, true)
        {

        }

        public MenuCommand(string text, ICommand command, bool isEnabled)
        {
            Text = text;
            Command = command;
            IsEnabled = isEnabled;
        }
    }
}
