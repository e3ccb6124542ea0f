/*
 * Creates an IErrorReportDialog for one given IErrorReport.
 */
namespace Zaldaren.Model;

public interface IErrorReportDialogFactory
{
    IErrorReportDialog Create(IErrorReport errorReport);
}
