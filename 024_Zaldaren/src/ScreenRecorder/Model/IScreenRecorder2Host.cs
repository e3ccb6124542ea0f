/*
 * Callbacks a screen recorder uses to report a finished or cancelled recording and to fetch
 * context from its host, all awaitable and cancellable.
 */
namespace Zaldaren.ScreenRecorder.Model
{
    using System.Threading;
    using System.Threading.Tasks;

    public interface IScreenRecorder2Host
    {
        Task RecordingCompletedAsync(RecordingCompletedArgs args, CancellationToken cancellationToken = default);

        Task RecordingCancelledAsync(CancellationToken cancellationToken = default);

        Task<ScreenRecorder2HostContext> GetHostContextAsync(CancellationToken cancellationToken = default);
    }
}
