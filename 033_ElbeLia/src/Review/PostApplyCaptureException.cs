using System;

namespace ElbeLia.Review;

/// <summary>
/// Reading the translations after change requests were applied failed, so what the import changed
/// could not be validated.
/// </summary>
[Serializable]
internal sealed class PostApplyCaptureException : Exception
{
    public PostApplyCaptureException(Exception innerException, string languageCode, int appliedChangeCount)
        : base($"Failed to capture the {languageCode} translations after applying {appliedChangeCount} change requests.", innerException)
    {
    }
}
