using System;

namespace ElbeLia.Review;

/// <summary>
/// The translations after an import differ from what the applied change requests should have
/// changed: changes that failed or that no request asked for.
/// </summary>
[Serializable]
internal sealed class ValidationMismatchException : Exception
{
    public ValidationMismatchException(ValidationDifferenceDetails details, string languageCode, string projectId, string changeRequestIds)
        : base($"Applied review changes for project {projectId}, language {languageCode} do not match: " +
               $"{details.FailedChanges.Count} failed ({string.Join(", ", details.FailedChanges)}), " +
               $"{details.UnexpectedChanges.Count} unexpected ({string.Join(", ", details.UnexpectedChanges)}), " +
               $"{details.AlreadyMatching.Count} already matching, {details.RemovedItems.Count} removed. Change requests: {changeRequestIds}")
    {
        Details = details;
    }

    public ValidationDifferenceDetails Details { get; }
}
