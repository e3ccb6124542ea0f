/*
 * Reuses the library's new-slide command unchanged, except that it sets its own quick access key
 * and clears the keyboard shortcut.
 */
namespace ElbeLia.Commands
{
    using Zaldaren.Design.Commands;

    internal sealed class NewSlideCommand : Zaldaren.Design.Commands.NewSlideCommand
    {
        internal NewSlideCommand()
        {
            QuickAccessKey = "X";
            Shortcut = System.Windows.Forms.Shortcut.None;
           
        }
    }
}
