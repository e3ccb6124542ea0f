/*
 * Single-method contract exposing a parameterless Shutdown call for analytics.
 */
namespace Zaldaren.Analytics
{
    public interface IAnalyticsShutdown
    {
        void Shutdown();
    }
}
