/*
 * Exports an error report and opens the result in a single call.
 */
namespace Zaldaren.Model;

public interface IErrorReportExporter
{
    void ExportAndOpen(IErrorReport errorReport);
}
