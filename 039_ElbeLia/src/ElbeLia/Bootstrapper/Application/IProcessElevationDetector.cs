/*
 * Reports whether the current process runs as system or elevated.
 */
namespace ElbeLia.Bootstrapper.Application;

internal interface IProcessElevationDetector
{
    bool IsSystem();

    bool IsCurrentProcessElevated();
}
