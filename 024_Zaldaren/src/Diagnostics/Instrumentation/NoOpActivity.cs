/*
 * Serves as a do-nothing activity and as its own stop deferral through one shared Instance; its
 * null StackTrace is filtered out by CompositeActivity.
 */
namespace Zaldaren.Diagnostics.Instrumentation
{
    internal sealed class NoOpActivity : IActivity, IActivityStopDeferral
    {
        public string StackTrace => null;

        private NoOpActivity()
        {
        }

        public void Dispose()
        {
        }

        public IActivityStopDeferral DeferStop()
        {
            return this;
        }

        public void Stop()
        {
        }

        public static NoOpActivity Instance { get; } = new NoOpActivity();
    }
}
