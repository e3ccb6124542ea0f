/*
 * Three states for a clipboard snapshot: Current, Unavailable or Expired.
 */
namespace Zaldaren.Design.Clipboard
{
    internal enum ClipboardSnapshotState
    {
        Current,
        Unavailable,
        Expired
    }
}
