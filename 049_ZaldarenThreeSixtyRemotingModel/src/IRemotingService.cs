/*
 * Starts and kills the service. Kill's false default is compiled into each caller, so changing it
 * requires rebuilding the callers, and UpdateProcessId accepts null.
 */
namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public interface IRemotingService
    {
        bool IsAlive { get; }

        void Start();

        void Kill(bool waitForExit = false);

        void UpdateProcessId(int? processId);
    }
}
