/*
 * Passed to caption loading to tell an initial load from a reload.
 */
namespace Zaldaren.ClosedCaptionsEditor.ViewModel;

public enum LoadCaptionsState
{
    InitialLoad,
    Reload
}
