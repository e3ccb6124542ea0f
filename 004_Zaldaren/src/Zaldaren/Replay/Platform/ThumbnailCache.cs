namespace Zaldaren.Replay.Platform
{
   using Zaldaren;
   using System;
   using System.Collections.Generic;
   using System.Drawing;
   using System.Threading;
   using Zaldaren.Model;
   using Zaldaren.Replay.Model.Media;
   using Interop;


   // Maintains a cache of thumbnails for a given range of "time" for a given video source. There
   // is one thumbnail cache for each video intersecting the time range of tracks. A single cache
   // contains thumbnails for each video source for a given range of "time", regardless of the
   // video source of individual clips.
   //
   // Implementation Notes
   //
   // Thumbnails are requested using the "TryGet" method, which either returns a thumbnail or
   // returns null if a thumbnail is not available.
   //
   // The cache maintains a request queue. Requests are enqueued via the TryGet method. A
   // ThumbnailCache object may be in the global request queue at most once despite how many
   // requests it may have in its local request queue. All ThumbnailCache objects are maintained
   // in a global queue for thumbnail requests; multiple thumbnail threads are used to service the
   // global request queue. Thumbnail threads are started on first demand, one per logical
   // processor of the system. Threads are marked as background threads, wait while the queue is
   // empty, and are cleaned up automatically at application close.
   internal partial class ThumbnailCache : ReferenceCounted
   {
      // Event raised when a thumbnail becomes available for at "range" that was not available
      // during the last TryGet() call for the "requestToken" passed to TryGet(). DO NOT call
      // TryGet() for the passed "requestToken" from the event handler.
      public event EventHandler<FrameAvailableEventArgs> FrameAvailable;
      /// <summary>
      /// Carries the frame range and the request token so a handler can tell which line's request a
      /// new thumbnail belongs to.
      /// </summary>
      public class FrameAvailableEventArgs : EventArgs
      {
         private readonly RationalTimeRange range;
         private readonly int requestToken;

         public FrameAvailableEventArgs(RationalTimeRange range, int requestToken)
         {
            this.range = range;
            this.requestToken = requestToken;
         }

         public RationalTimeRange Range
         {
            get { return range; }
         }

         public int RequestToken
         {
            get { return requestToken; }
         }
      }

      // Raises the FrameAvailable event.
      protected void OnFrameAvailable(object sender, FrameAvailableEventArgs args)
      {
         // The handler is copied to a local so that an unsubscribe on another thread between the
         // null check and the call cannot produce a null invocation.
         EventHandler<FrameAvailableEventArgs> handler = FrameAvailable;
         if (handler != null)
         {
            handler(sender, args);
         }
      }

      // Allocates a request token. Each line must allocate a "requestToken" from its line
      // controller. This is necessary to correlate thumbnail requests for a given line during the
      // FrameAvailable event.
      //
      // Outstanding requests can be canceled prior to any TryGet() for a given request token
      // because new tokens will never match any requests from older cancel tokens.
      private static readonly Queue<ThumbnailCache> queuedForThumbnailing = new Queue<ThumbnailCache>();
      private static volatile ManualResetEvent queuedForThumbnailingReset = null;

      /// <summary>
      /// Interlocked.Increment keeps tokens distinct when lines allocate them concurrently. The
      /// field starts at zero, so the first token is 1.
      /// </summary>
      public int AllocateRequestToken()
      {
         return Interlocked.Increment(ref requestToken);
      }

      // Thumbnail dimensions.
      public System.Drawing.Size ThumbnailSize
      {
         get { return thumbnailSize; }
      }

      // Tries to get the matching cached thumbnail by position. If the thumbnail is not
      // available, returns null and queues a request on the global request queue. Adds the
      // request as a pending request for the passed requestToken. When a thumbnail becomes
      // available, a FrameAvailable event is raised for the specified request token.
      public Thumbnail TryGet(RationalTime position, int requestToken)
      {
         // Example: a position of 7/2 s with a duration of 1/2 s gives frame 7.
         int frameNumber = (int)(position / duration);

         // The hashTable lock also guards the MRU list. MoveToFront relinks entries, so it must
         // run inside this lock.
         lock (hashTable)
         {
            Entry entry;
            if (hashTable.TryGetValue(frameNumber, out entry))
            {
               MoveToFront(entry);
               return entry.thumbnail.GetThumbnail();
            }
         }

         // Clients should check for null to determine if the thumbnail should be obtained async.
         EnqueueForThumbnailing(new Request(frameNumber, requestToken));
         return null;
      }

      // Prevent any new or pending requests for a request token.
      //
      // Call on the main thread to prevent retrieving any more thumbnails for a given requestToken
      // that may have been queued for before being deleted. This API is not necessary because
      // request tokens are unique for a new cancellation token. This just prevents wasting time
      // retrieving thumbnails where the cancellation token is known to be invalid.
      public void CancelAll(int requestToken)
      {
         // Requests are only marked canceled here. They stay in the queue until a worker skips
         // them.
         lock (pendingRequests)
         {
            foreach (Request request in pendingRequests)
            {
               if (request.requestToken == requestToken)
               {
                  request.Cancel();
               }
            }
         }
      }

      // Prevent any new or pending requests for all request tokens.
      //
      // Call on the main thread to prevent retrieving any more thumbnails. This API is necessary
      // because the track controllers may delete and rebuild clips as needed to display on the
      // timeline. The clips will be created with a new requestToken after CancelAll() was called.
      public void CancelAll()
      {
         lock (pendingRequests)
         {
            foreach (Request request in pendingRequests)
            {
               request.Cancel();
            }
         }
      }

      // Queues a request and this cache for thumbnailing. The cache is added to the end of the
      // global queue only if it is not already there, so it is queued at most once. Starts one
      // thumbnailer thread for each logical core the first time a cache is queued.
      private void EnqueueForThumbnailing(Request request)
      {
         // The lock order is pendingRequests, then queuedForThumbnailing. Release takes
         // queuedForThumbnailing and pendingRequests only one at a time, so keep this order to
         // avoid deadlocks.
         lock (pendingRequests)
         {
            pendingRequests.Enqueue(request);

            lock (queuedForThumbnailing)
            {
               // The null test runs under the global lock, so only one batch of threads is ever
               // started.
               if (queuedForThumbnailingReset == null)
               {
                  queuedForThumbnailingReset = new ManualResetEvent(false);
                  // One thread per logical processor; for example, 8 processors start 8 threads.
                  for (int count = System.Environment.ProcessorCount; 0 < count; --count)
                  {
                     Thread thumbnailer = new Thread(ThumbnailCache.Thumbnailer);
                     thumbnailer.Name = "Thumbnailer";
                     thumbnailer.Priority = ThreadPriority.BelowNormal;
                     // Background threads do not keep the process alive at exit.
                     thumbnailer.IsBackground = true;
                     thumbnailer.Start();
                  }
               }

               // Contains is a linear scan. It keeps this cache in the global queue at most once.
               if (!queuedForThumbnailing.Contains(this))
               {
                  queuedForThumbnailing.Enqueue(this);
               }

               // The event is set under the same lock that enqueued the cache, so a woken worker
               // finds the queue non-empty.
               queuedForThumbnailingReset.Set();
            }
         }
      }

      // Thumbnailer thread. One thumbnailer thread is spawned for each logical core the first
      // time a thumbnail cache enqueues itself to be thumbnailed.
      //
      // This thread is always running and is not destroyed.
      private static void Thumbnailer()
      {
         // WaitOne without a timeout only returns true, so this loop never exits.
         while (queuedForThumbnailingReset.WaitOne())
         {
            ThumbnailCache cache;
            lock (queuedForThumbnailing)
            {
               if (queuedForThumbnailing.Count == 0)
               {
                  // Reset runs under the same lock as Set, so a Set cannot be lost between the
                  // empty check and the reset.
                  queuedForThumbnailingReset.Reset();
                  continue;
               }

               cache = queuedForThumbnailing.Dequeue();
            }

            // This runs outside the global lock, so other workers can dequeue other caches
            // meanwhile.
            cache.LoadPendingThumbnails();
         }
      }

      // Mathematical inverse of the function that converts from "frameNumber" to positions. The
      // result should always be exact in the case of thumbnail caches that do not expand the
      // window for display.
      private int FrameNumberForPosition(RationalTime position)
      {
         // Example: with a duration of 1/2 s, the position 7/2 s maps to frame 7.
         return (int)(position / duration);
      }

      // Mathematical inverse of function that converts a "frameNumber" to position. The result
      // should always be exact in the case of thumbnail caches that do not expand the window for
      // display.
      private RationalTime PositionForFrameNumber(int frameNumber)
      {
         // Example: frame 7 with a duration of 1/2 s gives 7/2 s, which maps back to frame 7.
         return (Rational)frameNumber * duration;
      }

      // Moves a cache entry item to the front of the most recently used list (it is the most
      // recent and will stay cached the longest). An entry that is not yet linked into the list
      // is added to the hash table.
      private void MoveToFront(Entry entry)
      {
         // The list is circular through the mruTail sentinel: mruTail.nextMru is the most recent
         // entry and mruTail.previousMru the least recent. A null nextMru means the entry is not
         // linked yet.
         Entry remove = entry.nextMru;
         if (remove != null)
         {
            entry.previousMru.nextMru = remove;
            entry.nextMru.previousMru = entry.previousMru;
         }
         else
         {
            hashTable[entry.frameNumber] = entry;
         }

         // The entry is inserted right after the sentinel, which makes it the most recent.
         entry.previousMru = mruTail;
         entry.nextMru = mruTail.nextMru;
         entry.previousMru.nextMru = entry;
         entry.nextMru.previousMru = entry;
      }

      // Allocates a new entry as necessary, either by allocating a new one or by re-using the
      // last entry (least recently used) that has retired to its cache window.
      private Entry AllocateEntry(int frameNumber)
      {
         Entry entry;
         // Below capacity, a new entry gets its own Thumbnail. At capacity, the least recently
         // used entry is recycled together with its Thumbnail. Callers must hold the hashTable
         // lock.
         if (hashTable.Count < hashTableCapacity)
         {
            entry = new Entry();
            entry.thumbnail.reset(new Thumbnail(thumbnailSize));
         }
         else
         {
            entry = mruTail.previousMru;
            hashTable.Remove(entry.frameNumber);
            entry.previousMru.nextMru = entry.nextMru;
            entry.nextMru.previousMru = entry.previousMru;
            // Clearing the links makes MoveToFront add the entry back to hashTable under its new
            // frame number.
            entry.previousMru = null;
            entry.nextMru = null;
         }

         entry.frameNumber = frameNumber;
         return entry;
      }

      // Removes this cache from the global request queue, cancels all pending requests and
      // disposes the cached thumbnails.
      private void Release()
      {
         // Signaled first, so waiters see the release before teardown starts.
         releasedEvent.Set();

         lock (queuedForThumbnailing)
         {
            // Queue has no remove. The queue is rebuilt without this cache, keeping the other
            // caches in order.
            Queue<ThumbnailCache> remaining = new Queue<ThumbnailCache>();
            while (0 < queuedForThumbnailing.Count)
            {
               ThumbnailCache cache = queuedForThumbnailing.Dequeue();
               if (!object.ReferenceEquals(cache, this))
               {
                  remaining.Enqueue(cache);
               }
            }

            while (0 < remaining.Count)
            {
               queuedForThumbnailing.Enqueue(remaining.Dequeue());
            }
         }

         lock (foreignContextMutex)
         {
            // Requests are canceled before entries are disposed, so workers skip whatever is still
            // queued.
            CancelAll();
            lock (hashTable)
            {
               foreach (Entry entry in hashTable.Values)
               {
                  if (entry != null)
                  {
                     entry.Dispose();
                  }
               }

               hashTable.Clear();
            }
         }
      }

      /// <summary>
      /// Nested finally blocks run each cleanup step even if an earlier one throws. releasedEvent
      /// is disposed last because Release sets it.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            try
            {
               Release();
            }
            finally
            {
               try
               {
                  base.Dispose(true);
               }
               finally
               {
                  try
                  {
                     mruTail.Dispose();
                  }
                  finally
                  {
                     releasedEvent.Dispose();
                  }
               }
            }
         }
         else
         {
            base.Dispose(false);
         }
      }

      // Thumbnail dimensions.
      private readonly System.Drawing.Size thumbnailSize;

      // Hash table size.
      private readonly int hashTableCapacity;
      private readonly Dictionary<int, Entry> hashTable;
      private readonly Entry mruTail;

      // Pending requests of this cache.
      private readonly Queue<Request> pendingRequests;

      // Held while the cached thumbnails are released.
      private readonly object foreignContextMutex;
      private readonly IMediaFile foreignContext;
      private readonly int streamIndex;

      // Signaled when the cache is released.
      private readonly ManualResetEvent releasedEvent;

      // Thumbnail duration in time (distance between two thumbnail boundaries).
      private readonly RationalTime duration;

      // Last allocated request token.
      private int requestToken;

      // Cache entry.
      private sealed class Entry : IDisposable
      {
         private void Dispose(bool disposing)
         {
            if (disposing)
            {
               thumbnail.Dispose();
            }
         }
         public void Dispose()
         {
            Dispose(true);
            System.GC.SuppressFinalize(this);
         }
         public int frameNumber;

         // Foreign frame for rendering. When tracks are destroyed or rebuilt, hanging on to the
         // foreign frame increases memory size of the application because  they reference their
         // one or more video and audio frames.
         public readonly ThumbnailPtr thumbnail = new ThumbnailPtr();

         // Cache line entry pointer. Mru = Most Recently Used.
         public Entry nextMru;
         public Entry previousMru;
      }
   }


   // Partials that manage the request queue.
   internal partial class ThumbnailCache
   {
      // Request.
      private sealed class Request
      {
         public Request(int frameNumber, int requestToken)
         {
            this.frameNumber = frameNumber;
            this.requestToken = requestToken;
         }

         // Cancel event operation.
         public void Cancel()
         {
            // A negative frame number marks the request canceled; IsCanceled tests for it. This is
            // why frameNumber is not readonly.
            frameNumber = -1;
         }

         // Is the request canceled? There is no queue remove for items queued for retrieval.
         // Instead, just cancel the request and allow the thumbnailer thread to skip over it.
         public bool IsCanceled
         {
            get { return frameNumber < 0; }
         }

         public int frameNumber;

         // Request token (unique to a video context) and frame number (unique within the video context).
         public readonly int requestToken;
      }
   }
}
