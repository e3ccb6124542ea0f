/*
 * Shows one error report asynchronously, completing with a bool result.
 */
using System.Threading.Tasks;

namespace Zaldaren.Model;

public interface IErrorReportView
{
    Task<bool> ShowAsync(IErrorReport errorReport);
}
