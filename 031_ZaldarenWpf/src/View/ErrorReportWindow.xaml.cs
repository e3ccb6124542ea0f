/*
 * Hosts the error report dialog as a modal WPF window. ShowAsync runs ShowDialog through the
 * window's Dispatcher.
 */
using System;
using System.Threading.Tasks;
using Zaldaren.Model;
using System.Windows;
using System.Windows.Controls;

namespace Zaldaren.Wpf.View
{
    /// <summary>
    /// Interaction logic for ErrorReportWindow.xaml
    /// </summary>
    internal sealed partial class ErrorReportWindow : System.Windows.Window, Zaldaren.Model.IErrorReportDialog, IDisposable
    {
        public ErrorReportWindow()
        {
            InitializeComponent();
        }

        void IDisposable.Dispose()
        {
        }

        /// <summary>
        /// Yields true only when the dialog result is true. A false or null result counts as false.
        /// </summary>
        Task<bool> Zaldaren.Model.IErrorReportDialog.ShowAsync()
            => Dispatcher.InvokeAsync(() => ShowDialog() == true).Task;
    }
}
