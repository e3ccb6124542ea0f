/*
 * View model that serves as the data context of the error report window. It supplies a title and
 * heading that embed the product name, the application icons, and two commands. The view writes
 * edited text into Details, and the UpdateDetails command copies it onto the shared error report.
 * ExportAndOpen passes that same report object to the exporter, so the report carries the edited
 * details only after UpdateDetails has run.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Zaldaren.Model;

namespace Zaldaren.Wpf;

internal sealed class ErrorReportDialog
	: IErrorReportDialog
{
	private readonly ICommand updateDetailsCommand;
	private readonly ICommand exportAndOpenCommand;
	private readonly IErrorReport errorReport;
	private readonly IErrorReportExporter errorReportExporter;
	private readonly IInProductContent inProductContent;
	private readonly IProductInformation productInformation;

	public ErrorReportDialog(
		IErrorReport errorReport,
		IErrorReportExporter errorReportExporter,
		IInProductContent inProductContent,
		IProductInformation productInformation,
		IApplicationIcon applicationIcon)
	{
		this.errorReport = errorReport;
		this.errorReportExporter = errorReportExporter;
		this.inProductContent = inProductContent;
		this.productInformation = productInformation;

		ApplicationIcon256 = applicationIcon.Icon256;
		ApplicationIcon = applicationIcon.Icon;

		updateDetailsCommand = new Command(OnUpdateDetails);
		exportAndOpenCommand = new Command(OnExportAndOpen);
	}

	public ImageSource ApplicationIcon { get; }
	public System.Windows.Media.Imaging.BitmapSource ApplicationIcon256 { get; }

	public string Title => string.Format(CultureInfo.CurrentCulture, Properties.Resources.XErrorReport, productInformation.ProductName);

	public string Heading => string.Format(CultureInfo.CurrentCulture, Properties.Resources.ErrorReportMessageRun01of04, productInformation.ProductName);

	/// <summary>
	/// Only this class can read the value, so the bound view can only write it. The text reaches
	/// the report only through OnUpdateDetails.
	/// </summary>
	public string Details
	{
		private get;
		set;
	}

	public ICommand UpdateDetails => updateDetailsCommand;

	public ICommand ExportAndOpen => exportAndOpenCommand;

	private void OnUpdateDetails()
		=> errorReport.Details = Details;

	private void OnExportAndOpen()
		=> errorReportExporter.ExportAndOpen(errorReport);
}
