namespace Zaldaren.Windows.Forms;

/// <summary>
/// The process's console as the container hands it out (Module registers it by its interfaces);
/// nothing in the program asks the container for a console, so it has no members yet.
/// </summary>
internal sealed class ConsoleWrapper
{
}
