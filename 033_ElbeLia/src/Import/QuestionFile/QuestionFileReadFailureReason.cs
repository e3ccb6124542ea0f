namespace ElbeLia.Import.QuestionFile;

/// <summary>
/// Defines the possible reasons we can't read a question file.
/// </summary>
public enum QuestionFileReadFailureReason
{
    /// <summary>
    /// Reasons a question file could not be read, so each can be shown with its own message.
    /// </summary>
    ExcelNotInstalled,
    FileNotValid,
    MinimumExcelVersionNotFound,
    MinimumVersionForXslxFileNotFound,
    ErrorReadingFile,
}
