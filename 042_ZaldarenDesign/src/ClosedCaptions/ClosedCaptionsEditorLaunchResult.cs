/*
 * Three launch outcomes: started, the process failed to start, or no window handle was found.
 */
namespace Zaldaren.Design.ClosedCaptions;

public enum ClosedCaptionsEditorLaunchResult
{
    Started,
    FailedToStartProcess,
    FailedToLocateWindowHandle
}
