using Zaldaren.Diagnostics;
using Zaldaren.Watchdog.Inspection;

namespace Zaldaren.Watchdog;

/// <summary>
/// A synthetic Raygun exception for a detected hang. The exception itself carries no frames (it is
/// constructed out of process); all the forensic detail lives in the structured Data entries.
/// </summary>
internal sealed class WatchdogHangException : WatchdogDetectedException
{
    /// <summary>
    /// The message text varies with progress, so Stuck and Moving hangs read differently even
    /// though grouping comes from the signature override.
    /// </summary>
    public WatchdogHangException(HangProgress progress)
        : base(MessageFor(progress))
    {
    }

    /// <summary>
    /// Only the three known progress values have a message; any other value throws, so a new
    /// HangProgress member needs a message here before it can be reported.
    /// </summary>
    private static string MessageFor(HangProgress progress) => progress switch
    {
        HangProgress.Unknown => "Storyline process hang detected",
        HangProgress.Stuck => "Storyline process hang detected (stuck)",
        HangProgress.Moving => "Storyline process hang detected (moving)",
        _ => throw new ArgumentOutOfRangeException(nameof(progress)),
    };
}
