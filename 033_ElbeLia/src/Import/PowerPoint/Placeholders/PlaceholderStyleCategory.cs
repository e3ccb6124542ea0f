namespace ElbeLia.Import.PowerPoint.Placeholders;

/// <summary>
/// Defines the various categories of Placeholders that can be encountered.
/// </summary>
public enum PlaceholderStyleCategory
{
    /// <summary>
    /// Groups placeholders by which style applies to them; anything that is neither title nor body
    /// falls under Other.
    /// </summary>
    Title,
    Body,
    Other
}
