using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Video.Publish;
using System;
using System.Threading;

namespace Zaldaren.Design.Publish.Precache;

/// <summary>A single shape's pre-caching work: the playback pipeline and cancellation source that produced it, the shape whose result <see cref="VideoPublishArgs" />'s encode writes back into, and the publish args themselves.</summary>
internal sealed class PublishPrecacheRequest(PublishPrecachePlayerService playerService, CancellationTokenSource playerServiceCancellationTokenSource, IVideoShape shape, Guid assetGuid, VideoPublishArgs videoPublishArgs) : IDisposable
{
    /// <summary>
    /// 0 while live, 1 once cleaned up; changed only through Interlocked.Exchange so that Cleanup
    /// runs once when called from several threads.
    /// </summary>
    private int Disposed;
    public PublishPrecachePlayerService PlayerService { get; } = playerService;
    private CancellationTokenSource PlayerServiceCancellationTokenSource { get; } = playerServiceCancellationTokenSource;
    public IVideoShape Shape { get; } = shape;
    public Guid AssetGuid { get; } = assetGuid;
    public VideoPublishArgs VideoPublishArgs { get; } = videoPublishArgs;

    public void Dispose() => this.Cleanup(false);

    public void Cleanup(bool cancel)
    {
        // Stop or CancelCurrentRequest on one thread can race the worker's own Dispose; the
        // exchange lets only the first caller go on, so the source is never cancelled after being
        // disposed.
        int originalDisposed = Interlocked.Exchange(ref Disposed, 1);

        if (originalDisposed != 0)
            return; // Already disposed.

        // The source is cancelled before being disposed, so Cancelled turns true and the encode
        // sees it before the source goes away.
        if (cancel)
            this.PlayerServiceCancellationTokenSource.Cancel();

        PlayerServiceCancellationTokenSource.Dispose();
    }
}
