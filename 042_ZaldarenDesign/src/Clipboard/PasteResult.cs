/*
 * Outcome of a paste attempt: NotHandled (0, the default) or Handled.
 */
namespace Zaldaren.Design.Clipboard
{
    internal enum PasteResult
    {
        NotHandled,
        Handled
    }
}
