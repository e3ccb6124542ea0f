namespace Zaldaren.Capture.Forms.ScreenRegion;

/// <summary>
/// Defines the current action being painted. 
/// </summary>
internal enum PaintAction
{
    /// <summary>
    /// No action.
    /// </summary>
    None,

    /// <summary>
    /// Performing an end hover.
    /// </summary>
    EndHover,

    /// <summary>
    /// Performing an end click.
    /// </summary>
    EndClick,

    /// <summary>
    /// Performing an record hover.
    /// </summary>
    RecordHover,

    /// <summary>
    /// Performing an record click.
    /// </summary>
    RecordClick,

    /// <summary>
    /// Performing an restart hover.
    /// </summary>
    RestartHover,
    /// <summary>
    /// RestartClick has no doc comment, and it is the click state that pairs with RestartHover.
    /// </summary>
    RestartClick,

    /// <summary>
    /// Performing an settings hover.
    /// </summary>
    SettingsHover,

    /// <summary>
    /// Performing an settings click.
    /// </summary>
    SettingsClick
}
