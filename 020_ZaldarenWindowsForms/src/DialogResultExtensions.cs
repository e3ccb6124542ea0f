/*
 * Converts a Windows Forms DialogResult into the framework's DialogLifecycleResult by matching
 * each named value to its counterpart.
 */
using Zaldaren.Dialogs;

namespace Zaldaren.Windows.Forms;

internal static class DialogResultExtensions
{
    public static DialogLifecycleResult ToLifecycleResult(this System.Windows.Forms.DialogResult dialogResult) => dialogResult switch
    {
        System.Windows.Forms.DialogResult.None => DialogLifecycleResult.None,
        System.Windows.Forms.DialogResult.OK => DialogLifecycleResult.Ok,
        System.Windows.Forms.DialogResult.Cancel => DialogLifecycleResult.Cancel,
        System.Windows.Forms.DialogResult.Retry => DialogLifecycleResult.Retry,
        System.Windows.Forms.DialogResult.Ignore => DialogLifecycleResult.Ignore,
        System.Windows.Forms.DialogResult.Abort => DialogLifecycleResult.Abort,
        System.Windows.Forms.DialogResult.Yes => DialogLifecycleResult.Yes,
        System.Windows.Forms.DialogResult.No => DialogLifecycleResult.No,
        _ => UnknownResult()
    };

    /// <summary>
    /// Any value not matched above, such as an arbitrary integer cast to DialogResult, maps to None
    /// instead of throwing.
    /// </summary>
    private static DialogLifecycleResult UnknownResult() => DialogLifecycleResult.None;
}
