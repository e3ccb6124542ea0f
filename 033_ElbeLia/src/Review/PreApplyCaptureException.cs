using System;

namespace ElbeLia.Review;

/// <summary>
/// Reading the translations before change requests are applied failed, so the import goes on
/// without validating what it changed.
/// </summary>
[Serializable]
internal sealed class PreApplyCaptureException : Exception
{
    public PreApplyCaptureException(Exception innerException, string languageCode, int changeRequestCount)
        : base($"Failed to capture the {languageCode} translations before applying {changeRequestCount} change requests.", innerException)
    {
    }
}
