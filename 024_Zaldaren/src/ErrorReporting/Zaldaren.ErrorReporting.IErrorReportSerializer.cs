/*
 * Turns an IErrorReport from the model into a string.
 */
namespace Zaldaren.ErrorReporting
{
    using Zaldaren.Model;

    public interface IErrorReportSerializer
    {
        string Serialize(IErrorReport errorReport);
    }
}
