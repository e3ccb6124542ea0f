namespace Zaldaren.Watchdog.Inspection;

/// <summary>One frame of a sampled stack, resolved as far as the inspection could take it.</summary>
internal sealed record InspectedFrame(
    StackFrameKind Kind,
    string Display,
    string? ModuleName = null,
    ulong ModuleRva = 0)
{
    /// <summary>
    /// Native frames with no module have no stable identity: the address is useless across
    /// builds and across ASLR, and "unresolved" carries no information about the stack.
    /// </summary>
    public bool HasStableIdentity => Kind != StackFrameKind.Native || !string.IsNullOrEmpty(ModuleName);

    /// <summary>
    /// The leading space is part of the marker, so it is removed along with the count.
    /// </summary>
    private const string RepetitionCountMarker = " repeated x";

    /// <summary>
    /// The display text minus run-length annotations. Repetition counts change while a hang
    /// continues and say nothing about where the thread is executing; progress detection
    /// and classification must not treat the same stuck frame as moved merely because it
    /// repeated a different number of times.
    /// </summary>
    public string Identity
    {
        get
        {
            if (Kind != StackFrameKind.RepeatedSequence)
            {
                return Display;
            }

            // The cut is at the last marker and drops everything after it: "Foo.Bar() repeated
            // x12" gives "Foo.Bar()". Text without the marker is returned unchanged.
            var marker = Display.LastIndexOf(RepetitionCountMarker, StringComparison.Ordinal);
            return marker < 0 ? Display : Display[..marker];
        }
    }
}
