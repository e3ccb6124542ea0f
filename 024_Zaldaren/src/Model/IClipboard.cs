/*
 * Copy, duplicate, paste and cut commands, each paired with a Can property. Paste takes a
 * formatting choice and returns a bool, and ClipboardChanged notifies listeners.
 */
using System;

namespace Zaldaren.Model;

public interface IClipboard
{
    void Copy();

    bool CanCopy { get; }

    void Duplicate();

    bool CanDuplicate { get; }

    bool Paste(PasteFormatting pasteFormatting);

    bool CanPaste { get; }

    void Cut();

    bool CanCut { get; }

    event EventHandler ClipboardChanged;
}
