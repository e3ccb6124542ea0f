/*
 * Holds the dialog's editable keep flags along with read-only availability flags. The keep flags
 * start from the caller's options, but the start-time, animation and trigger choices are masked by
 * whether the source has them.
 */
namespace Zaldaren.Design.UI.PasteSpecial;

internal sealed class PasteSpecialViewModel
{
    public bool KeepDuration { get; set; }
    public bool KeepStartTime { get; set; }
    public bool KeepAnimations { get; set; }
    public bool KeepTriggers { get; set; }

    public bool HasStartTimes { get; }
    public bool HasAnimations { get; }
    public bool HasTriggers { get; }

    public PasteSpecialViewModel(ShapePasteSpecialOptions options, bool hasStartTimes, bool hasAnimations, bool hasTriggers)
    {
        KeepDuration = options.KeepSourceDuration;
        // A flag is kept only if the source actually has that content. For example, hasAnimations
        // false with KeepSourceAnimations true gives KeepAnimations false. Duration is never
        // masked.
        KeepStartTime = hasStartTimes && options.KeepSourceStartTime;
        KeepAnimations = hasAnimations && options.KeepSourceAnimations;
        KeepTriggers = hasTriggers && options.KeepSourceTriggers;

        this.HasStartTimes = hasStartTimes;
        this.HasAnimations = hasAnimations;
        this.HasTriggers = hasTriggers;
    }
}
