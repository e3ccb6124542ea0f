namespace Zaldaren.Design;

/// <summary>
/// The choices of the paste special dialog: which of the copied shapes' timing, animations and
/// triggers the pasted shapes keep.
/// </summary>
public sealed class ShapePasteSpecialOptions
{
    public bool KeepSourceStartTime { get; set; }

    public bool KeepSourceDuration { get; set; }

    public bool KeepSourceAnimations { get; set; }

    public bool KeepSourceTriggers { get; set; }
}
