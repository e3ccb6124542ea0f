namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model;

/// <summary>
/// Identifies a clipboard operation on marker text.
/// </summary>
internal enum MarkerTextClipboardCommands
{
    /// <summary>Copy the selected content to the clipboard without removing it.</summary>
    Copy,

    /// <summary>Copy the selected content to the clipboard and remove it.</summary>
    Cut,

    /// <summary>Paste content from the clipboard at the cursor position.</summary>
    Paste,
}
