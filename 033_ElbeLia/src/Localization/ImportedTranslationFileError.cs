namespace ElbeLia.Localization;

/// <summary>
/// Indicates any error that occurred while importing the TranslationFile
/// </summary>
public enum ImportedTranslationFileError
{
    /// <summary>
    /// None is the first member, value zero, so a default-initialized error reads as no error.
    /// </summary>
    None,
    /// <summary>
    /// Duplicate language
    /// </summary>
    DuplicateLanguage,
    /// <summary>
    /// Invalid tfxml file. Most likely missing the language or bad xml
    /// </summary>
    InvalidFile
}
