namespace ElbeLia.Import.Common.Interfaces;

/// <summary>
/// An enumeration of the various import operations that can occur.
/// </summary>
public enum ImportOperation
{
    /// <summary>
    /// Thumbnail operations.
    /// </summary>
    Thumbnails,

    /// <summary>
    /// Import operations
    /// </summary>
    Import,
}
