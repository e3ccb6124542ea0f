using System;

namespace ElbeLia.Localization;

/// <summary>
/// Raised when the course changes while it is being gathered for translation.
/// </summary>
internal sealed class CourseChangedWhileGatheringException : Exception
{
    /// <summary>
    /// Wraps the underlying failure so callers can tell a mid-gather course change from other
    /// errors.
    /// </summary>
    public CourseChangedWhileGatheringException(Exception innerException)
        : base("The course changed while it was being gathered for translation", innerException)
    {
    }
}
