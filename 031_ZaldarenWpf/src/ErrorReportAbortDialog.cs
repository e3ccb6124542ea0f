/*
 * Shows a modal Yes/No message box with a stop icon and returns true only when Yes is clicked.
 */
using System.Windows;
using Zaldaren.Model;

namespace Zaldaren.Wpf;

public sealed class ErrorReportAbortDialog
	: IErrorReportAbortDialog
{
	public bool Show(string text, string caption)
		=> MessageBox.Show(text, caption, MessageBoxButton.YesNo, MessageBoxImage.Hand) == MessageBoxResult.Yes;
}
