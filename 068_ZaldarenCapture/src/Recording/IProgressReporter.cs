/*
 * Exposes one Progress event whose handlers receive ProgressCancelEventArgs.
 */
namespace Zaldaren.Capture.Recording;

public interface IProgressReporter
{
    event ProgressCancelEventHandler Progress;
}
