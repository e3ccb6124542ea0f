/*
 * Runs one screen recording session at a time on its own STA thread and moves calls from other
 * threads onto that thread. Start builds the thread, which creates a ScreenRecorder, subscribes to
 * its events and then waits on two handles: a work signal drains a locked queue of delegates, and
 * the exit signal ends the loop. Public operations such as pause, mute, markers and frame marks
 * check InvokeRequired and re-post themselves through BeginInvoke or Invoke, which enqueue a work
 * item. StopAndWaitToComplete signals exit, joins the thread while pumping messages, detaches the
 * recorder's handlers and hands the recorder back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using Zaldaren.Capture.Settings;
using Zaldaren.Internal;
using Microsoft.Extensions.Logging;

namespace Zaldaren.Capture.Recording
{

    public sealed class RecordingEngineThread : DisposableBase, ISynchronizeInvoke, IRecordingOperations, IRecordingEngineEvents
    {

        /// <summary>
        /// Static, so Start and StopAndWaitToComplete on every engine instance are serialized
        /// against each other, not just within one instance.
        /// </summary>
        private static readonly ReaderWriterLockWrapper threadLocker = new ReaderWriterLockWrapper();

        private Thread thread;
        public Thread Thread => this.thread;

        private readonly IRecordingMainForm ui;
        private readonly object SyncRoot = new();
        /// <summary>
        /// Auto-reset: several enqueues before the thread wakes collapse into one signal, which is
        /// why ProcessMessageQueue drains the whole queue rather than one item.
        /// </summary>
        private readonly AutoResetEvent morework;
        /// <summary>
        /// Manual-reset: once set it stays set until Start resets it for the next session.
        /// </summary>
        private readonly ManualResetEvent exit;
        private readonly WaitHandle[] waitevents;
        public WaitHandle[] WaitEvents => this.waitevents;

        /// <summary>
        /// Must match the slot exit occupies in waitevents.
        /// </summary>
        public const int EXIT_EVENT_INDEX = 1;


        //Track all work that needs to be done on our 'compressor' thread

        public Queue<RecordingThreadWorkItem> workitems = new Queue<RecordingThreadWorkItem>();
        /// <summary>
        /// Increments on each Start, so successive threads are named "Recording Thread 1",
        /// "Recording Thread 2" and so on.
        /// </summary>
        private int threadindex;


        public RecordingEngineThread(IRecordingMainForm ui)
        {

            this.ui = ui;
            this.morework = new AutoResetEvent(false);
            this.exit = new ManualResetEvent(false);

            // WaitAny returns the lowest signaled index, so with both set it reports work (0)
            // first; queued items are run before exit is noticed.
            this.waitevents = new WaitHandle[2];
            this.waitevents[0] = morework;
            this.waitevents[1] = exit;
        }


        #region "Dispose and Finalize"

        protected override void DisposeManagedResources()
        {
            morework.Dispose();
            exit.Dispose();

        }

        protected override void DisposeUnmanagedResources()
        {
        }
        #endregion










        /// <summary>
        /// Enqueue and Set happen under one lock, so the recording thread never sees the signal
        /// without the item being present.
        /// </summary>
        internal void QueueWorkItem(RecordingThreadWorkItem workItem)
        {
            lock (SyncRoot)
            {
                workitems.Enqueue(workItem);
                morework.Set();
            }
        }



        /// <summary>
        /// Only called from Start while no thread runs; clears leftovers from a stopped session and
        /// lifts the block set during its shutdown.
        /// </summary>
        private void ResetQueue()
        {
            lock (SyncRoot)
            {
                workitems.Clear();
                this.QueueBlocked = false;
            }
        }


        private bool QueueEmpty
        {
            get
            {
                lock (SyncRoot)
                {
                    if (workitems.Count > 0)
                        return false;
                    return true;
                }
            }
        }


        /// <summary>
        /// Returns null on an empty queue, otherwise the oldest item, so work runs in first-in,
        /// first-out order.
        /// </summary>
        private RecordingThreadWorkItem GetNext()
        {
            if (QueueEmpty)
                return null;
            lock (SyncRoot)
                return workitems.Dequeue();
        }



        /// <summary>
        /// Written by the recording thread at shutdown and read by callers in BeginInvoke, hence
        /// volatile.
        /// </summary>
        private volatile bool queueBlocked;

        public bool QueueBlocked
        {
            get => this.queueBlocked;
            set => this.queueBlocked = value;
        }










        /// <summary>
        /// Set by the recording thread in Record and cleared by StopAndWaitToComplete after the
        /// join; null outside a session.
        /// </summary>
        ScreenRecorder currentScreenRecorder;
        private volatile bool isRunning = false;
        /// <summary>
        /// True only between the recorder's RecordingStarted event and the next stop; the marker,
        /// frame, location, screenshot and mute operations ignore calls outside that window.
        /// </summary>
        private volatile bool _acceptingRequests = false;
        private bool AcceptingRequests
        {
            get
            {
                return _acceptingRequests;
            }
            set
            {
                _acceptingRequests = value;
            }
        }


        /// <summary>
        /// Bundles Start's parameters into the single object a parameterized thread start accepts;
        /// Record unboxes it.
        /// </summary>
        private struct ThreadArguments
        {
            public IRecordingMainForm ui;
            public PhysicalRect location;
            public Screen screen;
            public ICaptureSettingProperties settings;
            public nint selectedWindowHandle;
            public string applicationName;
            public nint recordingFrameHandle;
            public nint recordingControlsHandle;
        }


        /// <summary>
        /// Does nothing if a session is already running.
        /// </summary>
        public void Start(PhysicalRect location, Screen screen, ICaptureSettingProperties settings, nint selectedWindowHandle, nint recordingFrameHandle, nint recordingControlsHandle, string applicationName)
        {

            using (threadLocker.WriteLock)
            {
                if (!Running)
                {
                    isRunning = true;
                    ResetQueue();
                    // Without this reset, the still-set exit from the previous stop would make
                    // WaitAny return index 1 at once and end the new session immediately.
                    exit.Reset();
                    morework.Reset();
                    thread = new Thread(Record);

                    this.threadindex += 1;
                    thread.Name = "Recording Thread " + Convert.ToString(threadindex);
                    // Must be called before thread.Start, which is why it sits here.
                    thread.SetApartmentState(ApartmentState.STA);

                    thread.Start(new ThreadArguments()
                    {
                        ui = this.ui,
                        location = location,
                        screen = screen,
                        settings = settings,
                        selectedWindowHandle = selectedWindowHandle,
                        applicationName = applicationName,
                        recordingFrameHandle = recordingFrameHandle,
                        recordingControlsHandle = recordingControlsHandle
                    });

                }
            }
        }


        /// <summary>
        /// Returns null if nothing was running. When finalize is false the recorder is reset but
        /// FinalizeSession is skipped.
        /// </summary>
        public ScreenRecorder StopAndWaitToComplete(bool finalize = true)
        {
            using (threadLocker.WriteLock)
            {
                ScreenRecorder recorder = null;
                if (Running)
                {
                    isRunning = false;
                    AcceptingRequests = false;
                    exit.Set();
                    // Joining in 10 ms slices with DoEvents keeps the calling thread's message
                    // loop serviced while the recording thread finishes its final drain and
                    // StopRecording.
                    while (!thread.Join(10))
                    {
                        Application.DoEvents();
                    }

                    // Captured before the field is cleared so handlers are detached from the same
                    // instance Record subscribed.
                    recorder = currentScreenRecorder;
                    thread = null;
                    currentScreenRecorder = null;
                    GC.Collect();
                }

                if (recorder is not null)
                {
                    recorder.ResetRecorder();
                    if (finalize)
                    {
                        recorder.FinalizeSession();
                    }
                    // Handlers come off only after FinalizeSession returns, so any save events
                    // raised while it runs still reach this engine's subscribers; removing the
                    // already self-removed lifecycle handlers again is a no-op.
                    recorder.SaveProgress -= currentScreenRecorder_SaveProgress;
                    recorder.SaveComplete -= recorder_SaveComplete;
                    recorder.RecordingStarting -= recorder_RecordingStarting;
                    recorder.RecordingStarted -= recorder_RecordingStarted;
                    recorder.RecordingStopping -= recorder_RecordingStopping;
                    recorder.RecordingStopped -= recorder_RecordingStopped;
                }
                return recorder;
            }
        }


        public bool Running => isRunning;



        //Recorder merely calls events from a seperate thread.Threads need to synchrnoize back to the main UI thread

        //Queue blocking does not take into account events that are triggered during an EXIT_EVENT_INDEX and this is by design, some things can still finish

        private void Record(object state)
        {
            Zaldaren.Diagnostics.Loggers.Capture.LogInformation("** {ThreadName}: Recording Thread Starting ***", Thread.CurrentThread.Name ?? string.Empty);
            // Unboxes the struct passed by Start.
            ThreadArguments args = (ThreadArguments)state;
            ScreenRecorder recorder = new ScreenRecorder(args.ui, this, args.settings, args.location, args.screen, args.selectedWindowHandle, args.applicationName, args.recordingFrameHandle, args.recordingControlsHandle);
            // Assigned before subscribing because the event handlers read currentScreenRecorder
            // rather than sender.
            currentScreenRecorder = recorder;
            recorder.SaveProgress += currentScreenRecorder_SaveProgress;
            recorder.SaveComplete += recorder_SaveComplete;
            recorder.RecordingStarting += recorder_RecordingStarting;
            recorder.RecordingStarted += recorder_RecordingStarted;
            recorder.RecordingStopping += recorder_RecordingStopping;
            recorder.RecordingStopped += recorder_RecordingStopped;


            recorder.StartRecording();
            while (WaitHandle.WaitAny(WaitEvents) != RecordingEngineThread.EXIT_EVENT_INDEX)
            {
                ProcessMessageQueue();
            }

            //must set this to false so that tooltipform does not call back to this engine thread after it is shut down
            currentScreenRecorder.RecordingActive = false;

            //Queue Blocked serves to block any events that fire from windows message loops with a 0 time out






            this.QueueBlocked = true;
            // Runs items queued before the block; from now on BeginInvoke completes new items
            // without running them, so this drain is finite.
            ProcessMessageQueue();
            recorder.StopRecording();
            Zaldaren.Diagnostics.Loggers.Capture.LogInformation("** {ThreadName}: Recording Thread Stopped ***", Thread.CurrentThread.Name ?? string.Empty);
        }


        #region "Save Finalization Notification"

        private void recorder_SaveComplete(object sender, EventArgs e)
        {
            // Completion is always preceded by a final 100% progress report.
            NotifySaveProgress(100, "Recording Saved");
            NotifySaveComplete();
        }

        private void currentScreenRecorder_SaveProgress(object sender, int percent, object userState)
        {
            NotifySaveProgress(percent, userState);
        }


        public event ProgressHandler SaveProgress;


        /// <summary>
        /// Raised on whichever thread the recorder raises SaveProgress from; subscribers must
        /// marshal themselves.
        /// </summary>
        private void NotifySaveProgress(int percent, object userState)
        {
            if (SaveProgress != null)
            {
                SaveProgress(this, percent, userState);
            }
        }



        public event EventHandler SaveComplete;
        private void NotifySaveComplete()
        {
            if (SaveComplete != null)
                SaveComplete(this, EventArgs.Empty);
        }




        #endregion



        /// <summary>
        /// Each callback runs on the calling thread; items enqueued by a callback are picked up in
        /// the same pass because the loop rechecks emptiness.
        /// </summary>
        private void ProcessMessageQueue()
        {
            while (!(QueueEmpty))
            {
                RecordingThreadWorkItem item = GetNext();
                item.CallBack();
            }
        }




        /// <summary>
        /// Each lifecycle handler removes itself, so it runs at most once per recorder.
        /// </summary>
        private void recorder_RecordingStarting(object sender, EventArgs e)
        {
            currentScreenRecorder.CheckRecordingThread();
            currentScreenRecorder.RecordingStarting -= recorder_RecordingStarting;

            // Seeds the engine's paused flag from the recorder's initial state.
            paused = currentScreenRecorder.Paused;

            Zaldaren.Diagnostics.Loggers.Capture.LogInformation("** {ThreadName}: Screen Recorder Starting ***", Thread.CurrentThread.Name ?? string.Empty);

        }

        private void recorder_RecordingStarted(object sender, EventArgs e)
        {
            currentScreenRecorder.CheckRecordingThread();
            currentScreenRecorder.RecordingStarted -= recorder_RecordingStarted;
            Zaldaren.Diagnostics.Loggers.Capture.LogInformation("** {ThreadName}: Screen Recorder Started ***", Thread.CurrentThread.Name ?? string.Empty);
            // Set before RecordingInitialized is raised so subscribers reacting to it have their
            // requests accepted.
            AcceptingRequests = true;
            NotifyRecordingInitialized();
        }

        private void recorder_RecordingStopping(object sender, EventArgs e)
        {
            currentScreenRecorder.CheckRecordingThread();
            currentScreenRecorder.RecordingStopping -= recorder_RecordingStopping;
            Zaldaren.Diagnostics.Loggers.Capture.LogInformation("** {ThreadName}: Screen Recorder Stopping ***", Thread.CurrentThread.Name ?? string.Empty);
        }

        private void recorder_RecordingStopped(object sender, EventArgs e)
        {
            currentScreenRecorder.CheckRecordingThread();
            currentScreenRecorder.RecordingStopped -= recorder_RecordingStopped;
            Zaldaren.Diagnostics.Loggers.Capture.LogInformation("** {ThreadName}: Screen Recorder Stopped ***", Thread.CurrentThread.Name ?? string.Empty);
        }



        private bool paused;

        public bool Paused => this.paused;


        public delegate void PlayPauseRecordingHandler();

        /// <summary>
        /// Unlike the marker methods this does not check AcceptingRequests; BeginInvoke posts
        /// without waiting. The posted call rechecks the recorder because StopAndWaitToComplete may
        /// clear it before the item runs.
        /// </summary>
        public void ResumePlayback()
        {
            if (currentScreenRecorder is null) return;
            if (InvokeRequired)
            {
                BeginInvoke(new PlayPauseRecordingHandler(ResumePlayback));
                return;
            }
            paused = false;
            if (currentScreenRecorder is not null)
            {
                currentScreenRecorder.ResumePlayback();
            }
        }

        public void PausePlayback()
        {
            if (currentScreenRecorder is null) return;
            if (InvokeRequired)
            {
                BeginInvoke(new PlayPauseRecordingHandler(PausePlayback));
                return;
            }
            paused = true;
            if (currentScreenRecorder is not null)
            {
                currentScreenRecorder.PausePlayback();
            }
        }

        private volatile bool muted;

        public bool Muted => this.muted;

        private volatile int oldMicVolume = 50;
        private volatile int oldPCVolume = 50;


        public delegate void ToggleMuteHandler(ICaptureSettings settings);

        /// <summary>
        /// Posted asynchronously; on the recording thread it flips muted and applies the same state
        /// to both the microphone and the sound source, storing each returned level for the next
        /// unmute.
        /// </summary>
        public void ToggleMute(ICaptureSettings settings)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new ToggleMuteHandler(ToggleMute), settings);
                return;
            }
            if (AcceptingRequests && currentScreenRecorder is not null)
            {
                muted = !muted;
                this.oldMicVolume = ToggleVistaSoundSourceMute(settings.VistaMicrophoneID, muted, oldMicVolume);
                this.oldPCVolume = ToggleVistaSoundSourceMute(settings.SoundSource, muted, oldPCVolume);
            }
        }

        /// <summary>
        /// Example: muting with current 70 and minimum 0 sets 0 and returns 70; unmuting later with
        /// previousVolume 70 sets 70 and returns 70. The 50 defaults are only used if unmute comes
        /// before any mute.
        /// </summary>
        private int ToggleVistaSoundSourceMute(int soundSourceID, bool muted, int previousVolume)
        {
            currentScreenRecorder.GetVistaSoundVolumeValue(soundSourceID, out int startValue, out int minValue, out int maxValue);

            int returnValue;


            if (muted)
            {
                returnValue = startValue;
                startValue = minValue;
            }
            else
            {
                returnValue = previousVolume;
                startValue = previousVolume;
            }

            currentScreenRecorder.SetVistaSoundVolumeValue(soundSourceID, startValue);

            return returnValue;

        }


        public delegate void MarkFirstFrameHandler();
        /// <summary>
        /// Uses Invoke, so the caller blocks until the recording thread has run it, including the
        /// 300 ms sleep. AcceptingRequests is checked on the caller's thread and again when the
        /// re-posted call runs.
        /// </summary>
        public void MarkFirstFrame()
        {
            if (AcceptingRequests)
            {
                if (InvokeRequired)
                {
                    Invoke(new MarkFirstFrameHandler(MarkFirstFrame));
                    return;
                }
                if (currentScreenRecorder is not null)
                {
                    //Wait 1/3 of a second before going ahead
                    Thread.Sleep(300);
                    currentScreenRecorder.MarkFirstFrame();
                    currentScreenRecorder.RecordingActive = true;
                }
            }
        }

        public delegate void MarkLastFrameHandler();
        public void MarkLastFrame()
        {
            if (AcceptingRequests)
            {
                if (InvokeRequired)
                {
                    Invoke(new MarkFirstFrameHandler(MarkLastFrame));
                    return;
                }
                if (currentScreenRecorder is not null)
                {
                    currentScreenRecorder.MarkLastFrame();
                }
            }
        }

        public delegate void UpdateRecordingLocationHandler(LogicalRect location);

        public void UpdateRecordingLocation(LogicalRect location)
        {
            if (AcceptingRequests)
            {
                if (InvokeRequired)
                {
                    Invoke(new UpdateRecordingLocationHandler(UpdateRecordingLocation), location);
                    return;
                }
                if (currentScreenRecorder is not null)
                {
                    currentScreenRecorder.SetRecordingPosition(location);
                }
            }
        }

        public delegate void TakeScreenshotHandler();
        public void TakeScreenshot()
        {
            if (AcceptingRequests)
            {
                if (InvokeRequired)
                {
                    Invoke(new TakeScreenshotHandler(TakeScreenshot));
                    return;
                }
                if (currentScreenRecorder is not null)
                {
                    currentScreenRecorder.AddScreenshotEvent();
                }
            }
        }



        public delegate void StoreMarkerHandler(int id, string markerName);
        /// <summary>
        /// BeginInvoke, so markers are stored without blocking the caller.
        /// </summary>
        public void StoreMarker(int id, string markerName)
        {
            if (AcceptingRequests)
            {
                if (InvokeRequired)
                {
                    // An explicit object[] is passed through params unchanged, giving the delegate
                    // its two arguments.
                    BeginInvoke(new StoreMarkerHandler(StoreMarker), new object[] { id, markerName });
                    return;
                }
                if (currentScreenRecorder is not null)
                {
                    currentScreenRecorder.StoreMarker(id, markerName);
                }
            }
        }



        /// <summary>
        /// False whenever no recorder exists, before Start or after a stop.
        /// </summary>
        public bool RecordingActive
        {
            get
            {
                return currentScreenRecorder is not null && currentScreenRecorder.RecordingActive;
            }
        }


        #region "Recording Initialized Notification"
        public event EventHandler RecordingInitialized;

        private void NotifyRecordingInitialized()
        {
            OnRecordingInitialized();
        }

        private void OnRecordingInitialized()
        {
            if (RecordingInitialized is not null)
            {
                RecordingInitialized(this, EventArgs.Empty);
            }
        }
        #endregion

        #region "System.ComponentModel.ISynchronizeInvoke - Threading Implementation"

        /// <summary>
        /// While the queue is blocked the item is signaled and marked not completed without being
        /// queued, so its delegate never runs and EndInvoke returns immediately instead of hanging.
        /// </summary>
        public IAsyncResult BeginInvoke(Delegate method, params object[] args)
        {
            RecordingThreadWorkItem item = new RecordingThreadWorkItem(null, method, args);
            if (queueBlocked)
            {
                item.Signal();
                item.Completed = false;
            }
            else
                QueueWorkItem(item);
            return item;
        }
        /// <summary>
        /// Blocks until the work item is signaled; the cast requires an IAsyncResult produced by
        /// this class's BeginInvoke.
        /// </summary>
        public object EndInvoke(IAsyncResult result)
        {
            result.AsyncWaitHandle.WaitOne();
            return ((RecordingThreadWorkItem)result).MethodReturnedValue;
        }
        /// <summary>
        /// Callers here only use it when InvokeRequired is true; calling it from the recording
        /// thread itself would wait on an item that only that thread can run.
        /// </summary>
        public object Invoke(Delegate method, params object[] args)
        {
            IAsyncResult result = BeginInvoke(method, args);
            return EndInvoke(result);
        }

        /// <summary>
        /// False when no thread exists, so operations called before Start or after a stop run
        /// directly on the caller, where the AcceptingRequests or null-recorder checks then skip
        /// the work.
        /// </summary>
        public bool InvokeRequired
        {
            get
            {
                if (thread == null)
                    return false;
                return !(thread.ManagedThreadId == Thread.CurrentThread.ManagedThreadId);
            }
        }

        #endregion
    }
}
