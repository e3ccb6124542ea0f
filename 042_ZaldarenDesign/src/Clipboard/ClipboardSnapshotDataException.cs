using System;

namespace Zaldaren.Design.Clipboard;

/// <summary>
/// Represents an invalid clipboard snapshot construction.
/// </summary>
internal sealed class ClipboardSnapshotDataException : InvalidOperationException
{
    public ClipboardSnapshotDataException(string message)
        : base(message)
    {
    }
}
