/*
 * Shows information, warning or error messages owned by a WPF window.
 */
using System.Windows;

namespace ElbeLia.Packaging;

public interface IDispatchedDialog
{
    void ShowInformation(string message, Window owner);
    void ShowWarning(string message, Window owner);
    void ShowError(string message, Window owner);
}
