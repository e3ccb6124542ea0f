/*
 * An IErrorReportingClient that adds WaitAllTasks, which returns one Task to await.
 */
using System.Threading.Tasks;

namespace Zaldaren.Model;

public interface IErrorReportingClientTaskTrackingDecorator : IErrorReportingClient
{
    Task WaitAllTasks();
}
