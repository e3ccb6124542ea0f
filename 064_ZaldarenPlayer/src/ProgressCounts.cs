namespace Zaldaren.Player;

/// <summary>
///     A DTO used for sending progress from the frame up to the main app Used often for the asynchronous writer
/// </summary>
public sealed class ProgressCounts : InfiniteLifetimeMarshalByRefObject
{
    /// <summary>
    /// The two counts are kept apart so TotalCounts can still report their sum.
    /// </summary>
    private int additionalStepCounts;
    private int slideCount;
    public ProgressCounts()
    {
    }

    public ProgressCounts(int slideCount, int additionalStepCounts)
    {
        this.additionalStepCounts = additionalStepCounts;
        this.slideCount = slideCount;
    }

    /// <returns>new ProgressCounts containing 0 slide and 0 simulation counts.</returns>
    public static ProgressCounts Zero() => new ProgressCounts(0, 0);

    /// <summary>
    /// Adds the other instance's counts into this one; the argument itself is left unchanged.
    /// </summary>
    public void Add(ProgressCounts counts)
    {
        additionalStepCounts += counts.AdditionalStepCounts;
        slideCount += counts.SlideCount;
    }

    /// <summary>
    ///     Gets or sets the number of additional old steps counted. The intent is that only the simulations will contribute
    ///     to this value.
    /// </summary>
    public int AdditionalStepCounts
    {
        get => additionalStepCounts;
        set => additionalStepCounts = value;
    }

    /// <summary>
    ///     Gets or sets the number of slides counted. The intent is that only the main project will contribute to this value.
    /// </summary>
    public int SlideCount
    {
        get => slideCount;
        set => slideCount = value;
    }

    /// <summary>
    ///     Gets the total progress counts (SlideCount plus AdditionalStepCounts).
    /// </summary>
    public int TotalCounts => SlideCount + AdditionalStepCounts;

    /// <inheritdoc />
    public override string ToString() => $@"ProgressCounts: SlideCount = {SlideCount}, AdditionalStepCounts = {AdditionalStepCounts}";
}
