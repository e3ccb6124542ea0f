namespace Zaldaren.Design;

/// <summary>
/// Reason the appearance on <see cref="ShapeAppearanceCollection"/> changed.
/// </summary>
public enum AppearanceReason
{
    /// <summary>
    /// Use --Default (passes up the tree)
    /// </summary>
    Default,
    /// <summary>
    /// User made change in UI, use --Formatting (overrides default for subtree).
    /// </summary>
    Formatting,
}
