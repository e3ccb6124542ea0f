/*
 * Handle returned by IActivity.DeferStop, whose Stop method is called to stop the deferred
 * activity.
 */
namespace Zaldaren.Diagnostics;

public interface IActivityStopDeferral
{
    void Stop();
}
