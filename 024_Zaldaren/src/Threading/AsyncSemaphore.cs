using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.Threading
{
    /// <summary>
    /// A semaphore entered asynchronously: WaitAsync completes once a slot is free, Release gives
    /// one back.
    /// </summary>
    public sealed class AsyncSemaphore
    {
        private readonly SemaphoreSlim semaphore;

        public AsyncSemaphore(int initialCount)
        {
            semaphore = new SemaphoreSlim(initialCount);
        }

        public Task WaitAsync() => semaphore.WaitAsync();

        public void Release() => semaphore.Release();
    }
}
