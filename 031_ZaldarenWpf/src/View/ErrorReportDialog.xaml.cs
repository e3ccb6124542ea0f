/*
 * A WPF dialog behind the model's error report interface. ShowAsync queues a modal ShowDialog on
 * the window's dispatcher and yields its result, or false when the dialog returns null.
 */
using System.Windows;
using Zaldaren.Model;
using System;
using System.Threading.Tasks;

namespace Zaldaren.Wpf.View;

internal sealed partial class ErrorReportDialog : IDisposable, Zaldaren.Model.IErrorReportDialog
{
    public ErrorReportDialog()
    {
        InitializeComponent();
    }

    void IDisposable.Dispose()
    {
    }

    Task<bool> Zaldaren.Model.IErrorReportDialog.ShowAsync() // avoid reentrancy
    {
        return Dispatcher.InvokeAsync(() => ShowDialog().GetValueOrDefault()).Task;
    }
}
