/*
 * Sends one IErrorReport asynchronously and returns the Task to await.
 */
using System.Threading.Tasks;

namespace Zaldaren.Model;

public interface IErrorReportingClient
{
    Task SendAsync(IErrorReport errorReport);
}
