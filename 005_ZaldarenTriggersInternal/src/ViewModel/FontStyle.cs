/*
 * Lists three block text styles: normal, italic and link.
 */
namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal enum FontStyle
    {
        Normal,
        Italic,
        Link
    }
}
