/*
 * Reports whether system network logging is on, and switches it on or off.
 */
namespace Zaldaren.Diagnostics
{
    public interface ISystemNetworkLogging
    {
        bool IsEnabled { get; }
        void Enable();
        void Disable();
    }
}
