/*
 * Holds the reference-counted description of one media file: its duration, seek flag and read-only
 * lists of video and audio stream info, plus one thumbnail cache slot per video stream and one
 * waveform summary slot per audio stream. SetFile stores the file and, the first time, reads the
 * stream info from its demuxer and creates those slots. Waveform summaries are computed lazily:
 * asking for a missing one queues a single background job on a small shared thread pool and
 * returns no data. That job fills every missing summary and then raises SummaryDataAvailable.
 * Dispose stops the job and waits for it before releasing the caches, the abort event and the
 * file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.Serialization;
using System.Threading;
using Zaldaren.Collections.Generic;
using Zaldaren.Replay.Model.Media;
using Zaldaren.Replay.Model.Media.Summary;
using Zaldaren.Threading;

namespace Zaldaren.Replay.Platform
{
    [Serializable]
    internal class MediaInfo : ReferenceCounted, ISerializable
    {
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "False Positive")]
        private static int ThumbnailCacheLimit = 100;
        /// <summary>
        /// Lock and lazily created pool shared by every MediaInfo instance.
        /// </summary>
        private static readonly object WaveformThreadPoolMonitor = new object();

        private static SmartThreadPool waveformThreadPool;

        private readonly MediaFileReference file = new MediaFileReference();
        private RationalTime duration;
        private bool seekWorksCorrectly;

        // Video data
        private IList<VideoStreamInfo> videoStreams;

        // Audio data
        private IList<AudioStreamInfo> audioStreams;

        /// <summary>
        /// One slot per audio stream, in stream-index order; guarded by summaryMonitor.
        /// </summary>
        private readonly List<WaveformSummaryHandle> waveformSummaryData = new List<WaveformSummaryHandle>();

        // Thumbnail caches
        private readonly List<ThumbnailCacheHandle> thumbnailCaches = new List<ThumbnailCacheHandle>();
        /// <summary>
        /// Guards waveformSummaryData, loadResult and summarizerRunning, and is also handed to each
        /// WaveformSummarizer.
        /// </summary>
        private readonly object summaryMonitor = new object();
        /// <summary>
        /// Set to ask a running summary job to stop; reset when a new job is queued.
        /// </summary>
        private readonly ManualResetEvent summaryAbortEvent = new ManualResetEvent(false);
        /// <summary>
        /// Non-null while a background job is queued or running; the job clears it when it ends,
        /// and KillWaveformSummarizer clears it too.
        /// </summary>
        private IWorkItemResult loadResult;
        /// <summary>
        /// True while a summarizer worker is executing; guarded by summaryMonitor.
        /// </summary>
        private bool summarizerRunning;

        /// <summary>Event raised when some summary data is available</summary>
        public event EventHandler SummaryDataAvailable;

        /// <summary>Thread pool for processing wavefrom data asynchronously</summary>
        private static SmartThreadPool WaveformThreadPool
        {
            get
            {
                SmartThreadPool result;
                lock (WaveformThreadPoolMonitor)
                {
                    // The pool is created on first use; the lock keeps two threads from each
                    // creating one.
                    if (waveformThreadPool == null)
                    {
                        // Use a fixed number of threads instead of depending on the ThreadPool
                        // to give deterministic performance. By default we'll use one less than
                        // the number of processors up to a limit of two processors.
                        int maxThreads = Math.Max(1, Math.Min(Environment.ProcessorCount - 1, 2));
                        // Example: 1 processor gives Max(1, Min(0, 2)) = 1 thread, and 4
                        // processors give Min(3, 2) = 2 threads.
                        waveformThreadPool = new SmartThreadPool(1000, maxThreads);
                    }

                    result = waveformThreadPool;
                }
                return result;
            }
        }

        /// <summary>Gets the set of video streams</summary>
        public IList<VideoStreamInfo> VideoStreams
        {
            get { return this.videoStreams; }
        }

        /// <summary>Gets the set of audio streams</summary>
        public IList<AudioStreamInfo> AudioStreams
        {
            get { return this.audioStreams; }
        }

        /// <summary>Gets the duration of the file</summary>
        public RationalTime Duration
        {
            get { return this.duration; }
        }

        public virtual bool SeekWorksCorrectly
        {
            get { return this.seekWorksCorrectly; }
        }

        /// <summary>
        /// Slots exist only after SetFile has read the streams, so the index must be below the
        /// video stream count or the list indexer throws ArgumentOutOfRangeException. A new cache
        /// is created when the slot is empty or holds one built for a different thumbnail size;
        /// otherwise the existing cache is returned. The check and replacement run under the list
        /// lock, so two callers asking for the same size share one cache.
        /// </summary>
        public ThumbnailCache GetThumbnailCache(int videoStreamIndex, Size thumbnailSize)
        {
            ThumbnailCache result;
            lock (this.thumbnailCaches)
            {
                if (this.thumbnailCaches[videoStreamIndex].Get() == null ||
                    this.thumbnailCaches[videoStreamIndex].Get().ThumbnailSize != thumbnailSize)
                {
                    IList<VideoStreamInfo> thisVideoStreams = this.videoStreams;
                    this.thumbnailCaches[videoStreamIndex].Reset(new ThumbnailCache(
                        this.file.Get(), videoStreamIndex,
                        thisVideoStreams[videoStreamIndex], thumbnailSize, 100));
                }
                result = this.thumbnailCaches[videoStreamIndex].Get();
            }
            return result;
        }

        /// <summary>Gets a waveform summary for the file</summary>
        /// <remarks>
        /// The first request will launch a process to load waveform data. If samples
        /// are not available yet, null will be returned. Once loading is complete,
        /// the SummaryDataAvailable event will be raised.
        /// </remarks>
        public unsafe IWaveformSummary GetWaveformSummary(int audioStreamIndex, RationalTimeRange range, int sampleCount)
        {
            // The summary slot list is sized to match the audio stream list when the file is
            // opened, so this check also bounds the slot index used below.
            if (audioStreamIndex < 0 || this.audioStreams.Count <= audioStreamIndex)
                throw new ArgumentOutOfRangeException("audioStreamIndex");

            lock (this.summaryMonitor)
            {
                // A missing summary queues the background job and returns null at once. Launching
                // does nothing if a job is already pending, and callers wait for
                // SummaryDataAvailable before asking again.
                if (((WaveformSummaryReference)this.waveformSummaryData[audioStreamIndex]).get() == null)
                {
                    this.LaunchWaveformSummarizer();
                    return null;
                }

                // The WaveformSummary is built while summaryMonitor is held, the same lock the
                // background job uses.
                return new WaveformSummary(this.waveformSummaryData[audioStreamIndex], range, sampleCount);
            }
        }

        /// <summary>Retrieve the waveform data for automatic gain control</summary>
        /// <remarks>
        /// This call will return immediately, queuing the necessary threads if there
        /// is no waveform data available yet. The function will return true if data
        /// is available now, and false if we need to wait for the data to be
        /// computed.
        /// </remarks>
        public unsafe bool GetAutoLevelParams(int audioStreamIndex, float* rms, float* maxRms)
        {
            if (audioStreamIndex < 0 || this.audioStreams.Count <= audioStreamIndex)
                throw new ArgumentOutOfRangeException("audioStreamIndex");

            lock (this.summaryMonitor)
            {
                if (((WaveformSummaryReference)this.waveformSummaryData[audioStreamIndex]).get() == null)
                {
                    this.LaunchWaveformSummarizer();
                    return false;
                }

                // The output pointers are handed to MediaUtil.fft only on this path, so a false
                // return leaves their targets as the caller set them.
                MediaUtil.fft(((WaveformSummaryReference)this.waveformSummaryData[audioStreamIndex]).get(), rms, maxRms);
            }

            return true;
        }

        /// <summary>
        /// The stream lists are copied into plain List instances before being added; the file, seek
        /// flag and thumbnail caches are not written.
        /// </summary>
        public virtual unsafe void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("duration", this.duration);

            info.AddValue("videoStreams", new List<VideoStreamInfo>(this.videoStreams));

            info.AddValue("audioStreams", new List<AudioStreamInfo>(this.audioStreams));

            lock (this.summaryMonitor)
            {
                List<WaveformSummarySerializable> waveformSummaries =
                    new List<WaveformSummarySerializable>(this.waveformSummaryData.Count);
                foreach (WaveformSummaryHandle summary in this.waveformSummaryData)
                {
                    // A missing summary is written as null, so each list position still matches
                    // its audio stream index.
                    waveformSummaries.Add(((WaveformSummaryReference)summary).get() != null
                        ? new WaveformSummarySerializable(((WaveformSummaryReference)summary).get())
                        : null);
                }

                info.AddValue("waveformSummaryData", waveformSummaries);
            }
        }

        /// <summary>
        /// Stream info is read only while a stream list is unset. Later calls replace the file but
        /// keep the earlier stream lists and slots.
        /// </summary>
        public void SetFile(IMediaFile file)
        {
            this.file.Reset(file);
            this.InitializeOpenData();
        }

        /// <summary>
        /// Each step runs in a finally of the one before, so a throwing step does not skip the
        /// rest. ReleaseCaches comes first because it stops the background job, which uses the
        /// abort event and the file released after it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.ReleaseCaches();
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
                            this.summaryAbortEvent.Dispose();
                        }
                        finally
                        {
                            this.file.Dispose();
                        }
                    }
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        private void ReleaseCaches()
        {
            // The worker must be stopped and waited for before the summaries it writes into are
            // disposed.
            this.KillWaveformSummarizer();

            lock (this.summaryMonitor)
            {
                foreach (IDisposable summary in this.waveformSummaryData)
                {
                    if (summary != null)
                    {
                        summary.Dispose();
                    }
                }
                this.waveformSummaryData.Clear();
            }

            foreach (IDisposable cache in this.thumbnailCaches)
            {
                if (cache != null)
                {
                    cache.Dispose();
                }
            }
            this.thumbnailCaches.Clear();
        }

        private void InitializeOpenData()
        {
            if (this.videoStreams == null || this.audioStreams == null)
            {
                // The DemuxRef is disposed at the end of this block, so only values read from it
                // are kept.
                using (DemuxRef demux = new DemuxRef())
                {
                    this.file.Get().GetDemux(demux);

                    this.duration = demux.Get().Duration;

                    // Store whether we can seek or not
                    this.seekWorksCorrectly = demux.Get().TestSeekWorksCorrectly();

                    List<VideoStreamInfo> videoStreams = new List<VideoStreamInfo>(demux.Get().VideoCount);
                    for (int i = 0; i < demux.Get().VideoCount; i++)
                    {
                        VideoStreamInfo streamInfo = demux.Get().GetVideoInfo(i);
                        videoStreams.Add(streamInfo);
                    }
                    this.videoStreams = new ReadOnlyListView<VideoStreamInfo>(videoStreams);

                    // These slots start empty; GetThumbnailCache fills them on demand.
                    for (int i = 0; i < this.videoStreams.Count; ++i)
                    {
                        this.thumbnailCaches.Add(new ThumbnailCacheHandle());
                    }

                    List<AudioStreamInfo> audioStreams = new List<AudioStreamInfo>(demux.Get().AudioCount);
                    for (int i = 0; i < demux.Get().AudioCount; i++)
                    {
                        AudioStreamInfo streamInfo = demux.Get().GetAudioInfo(i);
                        audioStreams.Add(streamInfo);
                    }
                    this.audioStreams = new ReadOnlyListView<AudioStreamInfo>(audioStreams);

                    // Allocate the track final state record for each audio track
                    for (int i = this.waveformSummaryData.Count; i < this.audioStreams.Count; ++i)
                    {
                        // Starting from the current slot count adds only the missing slots, so
                        // existing summaries are kept and none are duplicated.
                        this.waveformSummaryData.Add(new WaveformSummaryHandle());
                    }
                }
            }
        }

        /// <summary>
        /// Queues the job only when none is pending. The abort event is cleared first so a job
        /// queued after an earlier kill is not stopped at once.
        /// </summary>
        private void LaunchWaveformSummarizer()
        {
            lock (this.summaryMonitor)
            {
                if (this.loadResult == null)
                {
                    this.summaryAbortEvent.Reset();
                    this.loadResult = WaveformThreadPool.QueueWorkItem(
                        new WorkItemCallback(this.RunWaveformSummarizer));
                }
            }
        }

        private void KillWaveformSummarizer()
        {
            // Set the event then release the lock to allow the thread to exit
            this.summaryAbortEvent.Set();

            IWorkItemResult resultToCancel;
            lock (this.summaryMonitor)
            {
                resultToCancel = this.loadResult;
                if (resultToCancel != null)
                {
                    // Cancel covers a job still waiting in the pool. One that starts anyway finds
                    // loadResult null, because it is cleared below under the same lock, and
                    // returns without work.
                    resultToCancel.Cancel();
                }
                // Wait for a worker that is already running, since the caller releases what it uses.
                while (this.summarizerRunning)
                {
                    // Monitor.Wait releases summaryMonitor while waiting, which lets the worker's
                    // finally take the lock, clear summarizerRunning and pulse.
                    Monitor.Wait(this.summaryMonitor);
                }
                this.loadResult = null;
            }
        }

        /// <summary>
        /// Marks the worker as running under the lock so KillWaveformSummarizer can wait for it. On
        /// exit it always clears the flag and wakes waiters, even if summarizing throws.
        /// </summary>
        private object RunWaveformSummarizer(object state)
        {
            lock (this.summaryMonitor)
            {
                // A null loadResult means the job was killed before it started.
                if (this.loadResult == null)
                {
                    return null;
                }
                this.summarizerRunning = true;
            }
            try
            {
                return this.GetWaveformSummary_Thread(state);
            }
            finally
            {
                lock (this.summaryMonitor)
                {
                    this.summarizerRunning = false;
                    Monitor.PulseAll(this.summaryMonitor);
                }
            }
        }

        /// <summary>
        /// Summarizes each audio stream still lacking data, one at a time and outside the lock,
        /// checking the abort event before each stream. When it finishes it clears loadResult so a
        /// later request can queue a new job, and it raises SummaryDataAvailable unless aborted.
        /// </summary>
        private unsafe object GetWaveformSummary_Thread(object state)
        {
            List<int> channelsToExtract = new List<int>();

            // We have to collect the channels that need to be summarized beforehand
            // to avoid holding the lock for the entire summary process
            lock (this.summaryMonitor)
            {
                for (int i = 0; i < this.audioStreams.Count; ++i)
                {
                    if (((WaveformSummaryReference)this.waveformSummaryData[i]).get() == null)
                    {
                        channelsToExtract.Add(i);
                    }
                }

                if (channelsToExtract.Count == 0)
                {
                    // If every summary already exists, the event is raised at once. Handlers run
                    // on the pool thread while summaryMonitor is held.
                    EventHandler handler = this.SummaryDataAvailable;
                    if (handler != null)
                    {
                        handler(this, EventArgs.Empty);
                    }
                    this.loadResult = null;
                    return null;
                }
            }

            foreach (int i in channelsToExtract)
            {
                lock (this.summaryMonitor)
                {
                    // WaitOne(0) tests the event without blocking. Example: with streams 0 and 2
                    // missing, an abort during stream 0 is seen here before stream 2 starts.
                    if (this.summaryAbortEvent.WaitOne(0))
                    {
                        this.loadResult = null;
                        return null;
                    }
                }

                RationalTime thisDuration = this.duration;
                // The summarizer receives the shared monitor, this stream's slot and the abort
                // event, and it is disposed after each stream.
                using (WaveformSummarizer summarizer = new WaveformSummarizer(
                    this.file.Get(), i, thisDuration, this.summaryMonitor,
                    this.waveformSummaryData[i], this.summaryAbortEvent))
                {
                    summarizer.Run();
                }
            }

            lock (this.summaryMonitor)
            {
                // An aborted run still clears loadResult but does not raise the event.
                if (!this.summaryAbortEvent.WaitOne(0))
                {
                    EventHandler handler = this.SummaryDataAvailable;
                    if (handler != null)
                    {
                        handler(this, EventArgs.Empty);
                    }
                }
                this.loadResult = null;
            }

            return null;
        }
    }

    /// <summary>Holds a counted reference to a MediaInfo</summary>
    internal class MediaInfoHandle : IDisposable
    {
        private MediaInfo data;

        public MediaInfoHandle()
        {
        }

        public MediaInfoHandle(MediaInfo value)
        {
            this.Reset(value);
        }

        /// <summary>
        /// Drops the held reference, if any, and leaves the handle empty. Reset() and Dispose both
        /// come here, so calling them twice decrements only once.
        /// </summary>
        private void Cleanup()
        {
            if (!object.ReferenceEquals(this.data, null))
            {
                MediaInfo oldValue = this.data;
                if (oldValue != null)
                {
                    oldValue.AdjustReferenceCount(-1);
                }
                this.data = null;
            }
        }

        public void Reset()
        {
            this.Cleanup();
        }

        /// <summary>
        /// Resetting to the object already held leaves the count alone. Otherwise the new object
        /// gains a reference before the old one loses its own, and passing null just releases.
        /// </summary>
        public void Reset(MediaInfo newValue)
        {
            if (!object.ReferenceEquals(this.data, newValue))
            {
                if (newValue != null)
                {
                    newValue.AdjustReferenceCount(1);
                }

                MediaInfo oldValue = this.data;
                if (oldValue != null)
                {
                    oldValue.AdjustReferenceCount(-1);
                }
                this.data = newValue;
            }
        }

        public MediaInfo Get()
        {
            return this.data;
        }

        /// <summary>
        /// Both accessors return the held object without changing its count; a null handle throws
        /// NullReferenceException.
        /// </summary>
        public static MediaInfo op_MemberSelection(MediaInfoHandle reference)
        {
            return reference.data;
        }

        // Conversion operator returns stored object
        public static implicit operator MediaInfo(MediaInfoHandle reference)
        {
            return reference.data;
        }

        /// <summary>
        /// Only the disposing call releases the reference; a call with false does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.Cleanup();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
