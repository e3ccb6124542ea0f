/*
 * UI frameworks a dialog can be built on: WinForms, WPF or native.
 */
namespace Zaldaren.Dialogs
{
    public enum DialogUiFramework
    {
        WinForms,
        Wpf,
        Native
    }
}
