namespace Zaldaren.Progress;

/// <summary>
/// SectionPercent comes from Current over Max; for example Current 3, Max 12 gives 25%.
/// </summary>
public interface IProgressSection
{
    /// <summary>
    /// The progress % of the section. Typically calculated from current versus max properties.
    /// </summary>
    float SectionPercent { get; }

    /// <summary>
    /// The max value of the section. Used in combination with current progress property to calculate the percent
    /// </summary>
    int Max { get; set; }

    /// <summary>
    /// The current value of the section.Used in combination with current progress property to calculate the percent
    /// </summary>
    int Current { get; set; }
}
