namespace ElbeLia.Import.PowerPoint;

/// <summary>
/// An enumeration that represents the results from calling ImportAsync, which is attempting to import a
/// PowerPoint file.
/// </summary>
public enum ImportResult
{
    /// <summary>
    /// Operation completed successfully.
    /// </summary>
    Success,

    /// <summary>
    /// Operation completed with errors.
    /// </summary>
    CompleteWithExceptions,

    /// <summary>
    /// Operation was canceled before finishing.
    /// </summary>
    Canceled
}
