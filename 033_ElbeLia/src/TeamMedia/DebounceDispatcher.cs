/*
 * Non-generic debouncer built on the bool-typed base. Async actions are wrapped to return true,
 * blocking on the action's task inside the wrapper, while plain actions run on the thread pool and
 * the returned task is discarded.
 */
using System;
using System.Threading.Tasks;

namespace ElbeLia.TeamMedia
{
    public class DebounceDispatcher : DebounceDispatcher<bool>
    {
        public DebounceDispatcher(int interval)
            : base(interval)
        {
        }

        public Task DebounceAsync(Func<Task> action)
        {
            Task<bool> ActionWrapper()
            {
                action().Wait();
                return Task.FromResult(true);
            }
            
            return base.DebounceAsync(ActionWrapper);
        }
        
        public void Debounce(Action action)
        {
            _ = DebounceAsync(() =>
            {
                return Task.Run(() =>
                {
                    action();
                    return true;
                });
            });
        }

    }
}
