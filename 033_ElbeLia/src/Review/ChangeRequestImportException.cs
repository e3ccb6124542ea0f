using System;

namespace ElbeLia.Review;

/// <summary>
/// An import of review change requests that failed, for the error report: the localization
/// project, the language and, for an import from a file, the file.
/// </summary>
[Serializable]
internal sealed class ChangeRequestImportException : Exception
{
    public ChangeRequestImportException(string projectId, string languageCode, string filePath)
        : this(null, projectId, languageCode, filePath)
    {
    }

    public ChangeRequestImportException(Exception innerException, string projectId, string languageCode, string filePath)
        : base($"Failed to import review change requests for project {projectId}, language {languageCode ?? "(all)"}{(filePath != null ? $", file {filePath}" : string.Empty)}.", innerException)
    {
        ProjectId = projectId;
        LanguageCode = languageCode;
        FilePath = filePath;
    }

    public string ProjectId { get; }

    public string LanguageCode { get; }

    public string FilePath { get; }
}
