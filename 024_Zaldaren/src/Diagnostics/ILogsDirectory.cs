/*
 * Supplies a root log path plus separate paths for machine, user, presenter and Windows event
 * logs.
 */
namespace Zaldaren.Diagnostics
{
    public interface ILogsDirectory
    {
        string Path { get; }
        string MachinePath { get; }
        string UserPath { get; }
        string PresenterPath { get; }
        string WindowsEventLogsPath { get; }
    }
}
