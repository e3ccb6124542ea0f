using System;
using System.Collections.Concurrent;
using System.Threading;
using Zaldaren.Model;

namespace Zaldaren.Design;

/// <summary>
/// Renders thumbnails away from the UI thread: requests queue in order and one background worker
/// (an STA thread, as GDI+ and the shapes' renderers expect) renders them one at a time. Each
/// request is a <see cref="ThumbnailWorkItem"/> that the caller waits on or is called back with.
/// The factory starts on first use; <see cref="Stop"/> lets queued requests finish and ends the
/// worker.
/// </summary>
public sealed class ThumbnailFactory
{
    private static readonly object InstanceLock = new object();
    private static ThumbnailFactory instance;

    private readonly BlockingCollection<ThumbnailWorkItem> queue = new BlockingCollection<ThumbnailWorkItem>();
    private readonly Thread worker;

    private ThumbnailFactory()
    {
        worker = new Thread(Run) { IsBackground = true, Name = "Thumbnail rendering" };
        worker.SetApartmentState(ApartmentState.STA);
        worker.Start();
    }

    /// <summary>The running factory, started on first use.</summary>
    public static ThumbnailFactory Instance
    {
        get
        {
            lock (InstanceLock)
            {
                return instance ??= new ThumbnailFactory();
            }
        }
    }

    /// <summary>True while a factory has been started and not stopped.</summary>
    public static bool IsRunning
    {
        get
        {
            lock (InstanceLock)
            {
                return instance != null;
            }
        }
    }

    /// <summary>True when two requests' states are the same request (an answer belongs to the latest request).</summary>
    public static bool StateIsEqual(object state1, object state2) => Equals(state1, state2);

    /// <summary>
    /// Queues the rendering of the source's thumbnail at maxSize; the callback (if any) runs on the
    /// worker when it is done. A request made after Stop completes at once as cancelled.
    /// </summary>
    public IAsyncResult GetThumbnailAsync(IThumbnailSource source, AsyncCallback callback, object asyncState, int maxSize, Guid contextId)
    {
        var workItem = new ThumbnailWorkItem(asyncState, new Func<int, IThumbnail>(source.CreateThumbnail), callback, CancellationToken.None,
            contextId, source.ThumbnailVersion, new object[] { maxSize });
        try
        {
            queue.Add(workItem);
        }
        catch (InvalidOperationException)
        {
            workItem.Abandon();
        }

        return workItem;
    }

    /// <summary>Waits for the request and returns the rendered thumbnail; throws what the rendering threw.</summary>
    public object EndInvoke(IAsyncResult asyncResult)
    {
        var workItem = (ThumbnailWorkItem)asyncResult;
        asyncResult.AsyncWaitHandle.WaitOne();
        workItem.ThrowIfFailed();
        return workItem.MethodReturnedValue;
    }

    /// <summary>Takes no more requests, lets the queued ones finish and ends the worker.</summary>
    public void Stop()
    {
        lock (InstanceLock)
        {
            if (ReferenceEquals(instance, this))
            {
                instance = null;
            }
        }

        queue.CompleteAdding();
        if (Thread.CurrentThread != worker)
        {
            worker.Join();
        }
    }

    private void Run()
    {
        foreach (var workItem in queue.GetConsumingEnumerable())
        {
            workItem.CallBack();
        }
    }
}
