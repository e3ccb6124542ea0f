/*
 * Enumerates three trigger editing modes: new, edit and hyperlink.
 */
namespace ElbeLia.Triggers.Internal
{
    internal enum EditingMode
    {
        New,
        Edit,
        Hyperlink
    }
}
