/*
 * Shows a dialog and returns a nullable bool result, in the shape of WPF's ShowDialog.
 */
namespace Zaldaren.Wpf;

public interface IDialog
{
    bool? ShowDialog();
}
