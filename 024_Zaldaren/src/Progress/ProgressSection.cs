using System;

namespace Zaldaren.Progress;

/// <summary>
/// One section of a progress bar: its share of the whole bar (<c>proportion</c>, 0 to 1) and its
/// own progress from <c>min</c> to <c>max</c>.
/// </summary>
public sealed class ProgressSection : IProgressSection
{
    public ProgressSection(float proportion, int max, int min)
    {
        Proportion = proportion;
        Max = max;
        Min = min;
        Current = min;
    }

    public float Proportion { get; }

    public int Min { get; }

    public int Max { get; set; }

    public int Current { get; set; }

    /// <summary>The section's own progress, 0 to 100.</summary>
    public float SectionPercent => Max <= Min ? 0f : Math.Max(0f, Math.Min(100f, (Current - Min) * 100f / (Max - Min)));
}
