/*
 * Builds the error report dialog for a given report. Each Create call makes a new window and a new
 * ErrorReportDialog view model, wired to the exporter, content, product information and icon
 * services the factory holds. It sets the view model as the window's data context, assigns an
 * owner when one is available, and returns the window as the model-level dialog.
 */
using System.Windows;
using Zaldaren.Model;
using Zaldaren.Wpf.View;

namespace Zaldaren.Wpf;

internal sealed class ErrorReportDialogFactory
	: IErrorReportDialogFactory
{
	private readonly IErrorReportExporter errorReportExporter;
	private readonly IInProductContent inProductContent;
	private readonly IProductInformation productInformation;
	private readonly IApplicationIcon applicationIcon;

	public ErrorReportDialogFactory(
		IErrorReportExporter errorReportExporter,
		IInProductContent inProductContent,
		IProductInformation productInformation,
		IApplicationIcon applicationIcon)
	{
		this.errorReportExporter = errorReportExporter;
		this.inProductContent = inProductContent;
		this.productInformation = productInformation;
		this.applicationIcon = applicationIcon;
	}

	public Zaldaren.Model.IErrorReportDialog Create(IErrorReport errorReport)
	{
		var dlg = new ErrorReportWindow();
		var dataContext = new ErrorReportDialog(
			errorReport,
			errorReportExporter,
			inProductContent,
			productInformation,
			applicationIcon);

		dlg.DataContext = dataContext;
		dlg.Owner = Owner;

		return dlg;
	}

	/// <summary>
	/// Returns the application's main window only when it exists and has finished loading.
	/// Otherwise it returns null, and the new window is shown without an owner.
	/// </summary>
	private static System.Windows.Window Owner
	{
		get
		{
			System.Windows.Window owner = null;
			if (Application.Current.MainWindow is not null &&
				Application.Current.MainWindow.IsLoaded)
			{
				owner = Application.Current.MainWindow;
			}

			return owner;
		}
	}
}
