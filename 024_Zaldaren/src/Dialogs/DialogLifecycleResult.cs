/*
 * Outcomes a dialog can end with; None comes first, so it is the default value 0.
 */
namespace Zaldaren.Dialogs
{
    public enum DialogLifecycleResult
    {
        None,
        Ok,
        Cancel,
        Yes,
        No,
        Abort,
        Retry,
        Ignore
    }
}
