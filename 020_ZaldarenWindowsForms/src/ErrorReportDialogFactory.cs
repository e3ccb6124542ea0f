/*
 * Builds a new ErrorReportDialog for each report, passing it the report and the exporter given to
 * the factory's constructor.
 */
using Zaldaren.Model;
using Zaldaren.Windows.Forms.ErrorReporting;

namespace Zaldaren.Windows.Forms;

internal sealed class ErrorReportDialogFactory(IErrorReportExporter errorReportExporter) : IErrorReportDialogFactory
{
    public IErrorReportDialog Create(IErrorReport errorReport)
    {
        return new ErrorReportDialog
        {
            ErrorReport = errorReport,
            ErrorReportExporter = errorReportExporter
        };
    }
}
