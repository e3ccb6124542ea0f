namespace ElbeLia.Bootstrapper.Application.ViewModels;

/// <summary>
/// Encodes the different states the bundle UI can be in.
/// </summary>
internal enum InstallState
{
    /// <summary>
    /// Initializing is zero, so an unset state reads as Initializing.
    /// </summary>
    Initializing = 0,
    Present,
    NotPresent,
    DetectedNewer,
    Applying,
    Complete,
    Cancelled,
}
