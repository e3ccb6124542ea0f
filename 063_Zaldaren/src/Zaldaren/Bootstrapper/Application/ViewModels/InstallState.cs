namespace Zaldaren.Bootstrapper.Application.ViewModels;

internal enum InstallState
{
    Initializing = 0,
    Present = 1,
    NotPresent = 2,
    DetectedNewer = 3,
    Applying = 4,
    Complete = 5,
    Cancelled = 6
}
