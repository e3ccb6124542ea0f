using System.Drawing;

namespace Zaldaren.Design.Accessibility.ColorContrast;

/// <summary>
/// Suggested colour/font changes for one accessibility fix entry point.
/// </summary>
internal sealed record ContrastProposal
{
    /// <summary>Proposed text colour, if the fix includes one.</summary>
    public Color? TextColor { get; init; }

    /// <summary>Proposed background colour, if the fix includes one.</summary>
    public Color? WritableBackgroundColor { get; init; }

    /// <summary>Proposed font size in points, if font-size compensation is required.</summary>
    public float? FontSize { get; init; }

    /// <summary>
    /// Shared instance with every value unset; its IsEmpty is always true.
    /// </summary>
    public static ContrastProposal Empty { get; } = new();

    /// <summary>
    /// True only when none of the three proposed values is set, meaning the proposal changes
    /// nothing.
    /// </summary>
    public bool IsEmpty => !TextColor.HasValue && !WritableBackgroundColor.HasValue && !FontSize.HasValue;
}
