using Zaldaren.Capture.InputEvents.Helper;
using Zaldaren.Capture.InputEvents.Model;
using Zaldaren.Capture.Model;
using Zaldaren.Capture.Settings;
using Zaldaren.Capture.WindowsHooks;
using Zaldaren.Drawing;
using Microsoft.VisualStudio.Threading;
using StreamJsonRpc;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using static Zaldaren.Capture.Recording.ScreenRecorderMarkers;

namespace Zaldaren.Capture.Recording;

/// <summary>
/// Functions as the link between the recording operations and the controlling UI.
/// </summary>
public sealed partial class ScreenRecorder : DisposableBase, IRecordingOperations
{
    private static readonly object _syncLock = new object();
    private readonly Stream recorderStream;
    private readonly IScreenRecorderApi recorder;
    private readonly JoinableTaskFactory jtf;
    private readonly InputEventListener listener;
    private readonly WebPageEvents webListener;
    private readonly InputEventIndexer indexer;
    private readonly InputEvents.Model.RawInputEvents.BackgroundColorLookup bglookup;
    private readonly InputEvents.Interfaces.IInputEvents eventData;
    private readonly ICaptureSettingProperties captureSettings;
    private readonly Screen screen;
    private PhysicalRect physicalRecordingRectangle;
    private readonly IntPtr recordingFrameHandle;
    private readonly IntPtr recordingControlsHandle;
    private readonly IntPtr selectedWindowHandle;
    private readonly string applicationName;
    private readonly ScreenRecorderMarkers storedMarkers;
    private readonly IRecordingMainForm ui;
    private bool paused = false;
    private int firstFrameMarker = -1;
    private int lastFrameMarker = -1;
    private readonly int _recorderThreadID = -1;
    private List<int> playPauseMarkers = new List<int>();
    private bool finalized = false;
    private volatile bool recordingActive = false;

    public ScreenRecorder(
        IRecordingMainForm ui,
        IRecordingOperations recordingoperations,
        ICaptureSettingProperties captureSettings,
        PhysicalRect recordingRectangle,
        Screen screen,
        IntPtr selectedWindowHandle,
        string applicationName,
        IntPtr recordingFrameHandle,
        IntPtr recordingControlsHandle)
    {
        _recorderThreadID = Thread.CurrentThread.ManagedThreadId;
        this.ui = ui;
        this.physicalRecordingRectangle = recordingRectangle;
        this.screen = screen;
        this.selectedWindowHandle = selectedWindowHandle;
        this.recordingFrameHandle = recordingFrameHandle;
        this.recordingControlsHandle = recordingControlsHandle;
        this.applicationName = applicationName;
        this.bglookup = new InputEvents.Model.RawInputEvents.BackgroundColorLookup();
        this.indexer = new InputEventIndexer();
        this.jtf = new JoinableTaskFactory(new JoinableTaskContext());

        this.recorderStream = CaptureStream.Create(ConnectionType.Recorder);

        this.recorder = JsonRpc.Attach<IScreenRecorderApi>(this.recorderStream);
        this.captureSettings = captureSettings;
        this.listener = new InputEventListener(recordingoperations, this.indexer, this.bglookup);
        this.webListener = new WebPageEvents(ui, this.indexer);
        this.eventData = new InputEvents.Model.InputEvents(recordingoperations);
        this.storedMarkers = new ScreenRecorderMarkers(_recorderThreadID);
        this.RecordingActive = false;
    }

    private void recorder_CloseFilesProgress(object _sender, CloseOutputFileProgressEventArgs e)
    {
        // e.Overall is assumed non-zero; a float division by zero yields NaN or infinity and the
        // int cast gives an unspecified percent. Example: 3 of 8 files closed gives 37.5, rounded
        // to 38 (banker's rounding sends 12.5 to 12).
        NotifySaveProgress((int)Math.Round(((float)e.Current / (float)e.Overall) * 100), "Saving recording...");
    }

    private void recorder_OnCloseOutputFile(object _sender, EventArgs _e)
    {
        NotifySaveComplete();
    }

    /// <summary>
    /// Event that is raised on the recording thread once the stopped event has been raised.
    /// Subscribers will always be called on the recording thread.
    /// </summary>
    public event EventHandler SaveComplete;

    private void NotifySaveComplete()
    {
        if (SaveComplete != null)
        {
            SaveComplete(this, System.EventArgs.Empty);
        }
    }

    /// <summary>
    /// Event that is raised on the recording thread once the stopping event has been raised.
    /// Subscribers will always be called on the recording thread.
    /// </summary>
    public event ProgressHandler SaveProgress;

    private void NotifySaveProgress(int percent, object userState)
    {
        if (SaveProgress != null)
        {
            SaveProgress(this, percent, userState);
        }
    }

    public string DefaultRecordingName
    {
        get
        {
            // A null or empty application name falls back to "Desktop", giving for example
            // "Desktop (date time)".
            if (string.IsNullOrEmpty(this.ApplicationName))
            {
                return "Desktop " + GetTimeStamp(DateTime.Now);
            }
            else
            {
                return ApplicationName + " " + GetTimeStamp(DateTime.Now);
            }
        }
    }

    static string GetTimeStamp(System.DateTime dt)
    {
        return string.Format("({0} {1})", dt.ToShortDateString(), dt.ToShortTimeString());
    }

    public string Filename { get; set; }

    public string ApplicationName
    {
        get
        {
            return applicationName;
        }
    }

    /// <summary>
    /// Position of the recording area on the desktop
    /// </summary>
    public PhysicalRect RecordingRect => physicalRecordingRectangle;

    public void CheckRecordingThread()
    {
    }

    bool IsRecordingThread
    {
        get
        {
            return Thread.CurrentThread.ManagedThreadId == _recorderThreadID;
        }
    }

    bool IsUIThread
    {
        get
        {
            return Thread.CurrentThread.Name == "Main";
        }
    }

    /// <summary>
    /// Return a list of the markers contained in the recording
    /// </summary>
    public ScreenRecorderMarkers RecordingMarkers => storedMarkers;

    /// <summary>
    /// Returns the background color lookup object
    /// </summary>
    public InputEvents.Model.RawInputEvents.BackgroundColorLookup BackgroundColorLookup => bglookup;

    /// <summary>
    /// Return the settings for the capture session.
    /// </summary>
    public ICaptureSettingProperties CaptureSettings => captureSettings;

    /// <summary>
    /// Returns an instance of the input events object
    /// </summary>
    public InputEvents.Interfaces.IInputEvents InputEvents => eventData;

    /// <summary>
    /// The Screen object of the physical screen being recorded
    /// </summary>
    public Screen Screen => screen;

    /// <summary>
    /// Returns the Window handle of the selected window.
    /// </summary>
    public IntPtr SelectedWindow => selectedWindowHandle;

    /// <summary>
    /// Returns the handle to the recording controls shown to the user.
    /// </summary>
    public IntPtr RecordingControlsHandle => recordingControlsHandle;

    /// <summary>
    /// Returns the handle to the dummy invisible recording window used to try and size recordings.
    /// </summary>
    public IntPtr RecordingFrameHandle => recordingFrameHandle;

    public void MarkFirstFrame()
    {
        // The marker id is returned by the recording service; jtf.Run blocks the caller until the
        // RPC completes, so the id is known before it is added to the list.
        firstFrameMarker = jtf.Run(() => recorder.InsertMarkerAsync("FirstFrame"));
        // FirstFrame and LastFrame ids go into the same list as Pause/Resume ids; calling these
        // out of order changes the sequence the trim receives.
        playPauseMarkers.Add(firstFrameMarker);
    }

    public void MarkLastFrame()
    {
        lastFrameMarker = jtf.Run(() => recorder.InsertMarkerAsync("LastFrame"));
        playPauseMarkers.Add(lastFrameMarker);
    }

    public void StartRecording()
    {
        // The lock is static, so start and stop are serialized across every recorder instance in
        // the process, not just this one.
        lock (_syncLock)
        {
            NotifyRecordingStarting();

            // The recording-thread work runs before the input listeners start, and
            // RecordingStarted is raised only after both steps return.
            StartRecordingRecordingThread();

            // If recorder has a UI thread, switch to it to continue
            StartRecordingUIThread();

            NotifyRecordingStarted();
        }
    }

    delegate void StartRecordingUIThreadHandler();

    void StartRecordingUIThread()
    {
        if (this.ui != null)
        {
            // Input listeners and the web listener must be attached on the UI thread; when called
            // from another thread the method re-enters itself through Invoke and returns.
            if (this.ui.InvokeRequired)
            {
                this.ui.Invoke(new StartRecordingUIThreadHandler(StartRecordingUIThread), null);
                return;
            }

            StartInputListeners(
                captureSettings,
                screen,
                (LogicalRect)RecordingRect);

            StartWebPageListening();
        }
    }

    public void SetRecordingPosition(LogicalRect location)
    {
        this.physicalRecordingRectangle = (PhysicalRect)location;
        // The stored rectangle is updated before the service is told, and only the top-left corner
        // is sent, so the region size stays as it was set at start.
        this.jtf.Run(() => recorder.SetRecordingRegionPositionAsync(this.physicalRecordingRectangle.UnwrapPhysical().X, this.physicalRecordingRectangle.UnwrapPhysical().Y));
        if (this.listener != null)
        {
            this.listener.RecordingRectangle = physicalRecordingRectangle;
        }
    }

    public void StopRecording()
    {
        lock (_syncLock)
        {
            // Stopping runs in the reverse order of starting: listeners are removed first so no
            // new events arrive while the remaining video is written.
            NotifyRecordingStopping();

            // Stop any events on the UI thread and switch to queue process 
            StopRecordingUIThread();

            // Write the remaining video frames and end the recording
            StopRecordingRecordingThread();

            NotifyRecordingStopped();
        }
    }

    delegate void StopRecordingUIThreadHandler();

    void StopRecordingUIThread()
    {
        if (this.ui != null)
        {
            if (this.ui.InvokeRequired)
            {
                this.ui.Invoke(new StopRecordingUIThreadHandler(StopRecordingUIThread), null);
                return;
            }

            StopWebPageListening();

            StopInputListeners();
        }
    }

    void StartWebPageListening()
    {
        this.webListener.PageLoaded += new WebPageLoadedEventHandler(ieListener_PageLoaded);
        this.webListener.StartListening();
    }

    /// <summary>
    /// Start listening for user inputs 
    /// </summary>
    void StartInputListeners(ICaptureSettingProperties settings, Screen screen, LogicalRect recordingRectangle)
    {
        this.listener.MouseEvent += new ThreadPoolProcessedInputEventHandler(listener_MouseEvent);
        this.listener.KeyboardEvent += new ThreadPoolProcessedInputEventHandler(listener_KeyboardEvent);
        this.listener.CaretChanged += new WinEventHandler(listener_CaretChanged);
        this.listener.FocusChanged += new ThreadPoolProcessedInputEventHandler(listener_FocusChanged);
        this.listener.TooltipOpened += new WinEventHandler(listener_TooltipOpened);
        this.listener.DialogOpened += new WinEventHandler(listener_DialogOpened);
        this.listener.DialogClosed += new WinEventHandler(listener_DialogClosed);
        this.listener.WindowToForeground += new WinForegroundEventHandler(listener_WindowToForeground);
        this.listener.StartMonitoring(settings, screen, recordingRectangle);
    }

    void StopWebPageListening()
    {
        this.webListener.StopListening();
        // Removing with a new delegate works because delegate equality compares target and method,
        // so it matches the one added when listening started.
        this.webListener.PageLoaded -= new WebPageLoadedEventHandler(ieListener_PageLoaded);
    }

    void StopInputListeners()
    {
        // Stop any further events being received
        listener.EndMonitoring();

        // Clear event handlers 
        listener.MouseEvent -= new ThreadPoolProcessedInputEventHandler(listener_MouseEvent);
        listener.KeyboardEvent -= new ThreadPoolProcessedInputEventHandler(listener_KeyboardEvent);
        listener.CaretChanged -= new WinEventHandler(listener_CaretChanged);
        listener.FocusChanged -= new ThreadPoolProcessedInputEventHandler(listener_FocusChanged);
        listener.TooltipOpened -= new WinEventHandler(listener_TooltipOpened);
        listener.DialogOpened -= new WinEventHandler(listener_DialogOpened);
        listener.DialogClosed -= new WinEventHandler(listener_DialogClosed);
        listener.WindowToForeground -= new WinForegroundEventHandler(listener_WindowToForeground);

        // Stop input thread from processing any more input events
        // wait for thread to exit and release all input events
        this.InputEvents.FinalizeSession(RecordingFrameHandle, RecordingControlsHandle);
    }

    void ieListener_PageLoaded(object sender, WebPageLoadedEventArgs e, int index)
    {
        eventData.AddInternetExplorerEvent(index, e.Handle, e.Url, RecordingRect.UnwrapLogical());
    }

    # region Event handling

    void listener_MouseEvent(InputEvents.Interfaces.IRawInputEvent input)
    {
        this.eventData.AddProcessedEvent(input);
    }

    void listener_KeyboardEvent(InputEvents.Interfaces.IRawInputEvent input)
    {
        this.eventData.AddProcessedEvent(input);
    }

    void listener_FocusChanged(InputEvents.Interfaces.IRawInputEvent input)
    {
        this.eventData.AddProcessedEvent(input);
    }

    void listener_CaretChanged(int markerid, int index, AccessibilityHelper.WinEvent eventCode, IntPtr hWnd, int idObject, int idChild, int dwEventThread, Rectangle recordingRect)
    {
        this.eventData.CaretChanged(markerid, index, eventCode, hWnd, idObject, idChild, dwEventThread, recordingRect);
    }

    void listener_TooltipOpened(int markerid, int index, AccessibilityHelper.WinEvent eventCode, IntPtr hWnd, int idObject, int idChild, int dwEventThread, Rectangle recordingRect)
    {
        this.eventData.AddTooltipOpenedEvent(markerid, index, eventCode, hWnd, idObject, idChild, dwEventThread, recordingRect);
    }

    void listener_DialogOpened(int markerid, int index, AccessibilityHelper.WinEvent eventCode, IntPtr hWnd, int idObject, int idChild, int dwEventThread, Rectangle recordingRect)
    {
        this.eventData.AddDialogOpenedEvent(markerid, index, eventCode, hWnd, idObject, idChild, dwEventThread, recordingRect);
    }

    void listener_DialogClosed(int markerid, int index, AccessibilityHelper.WinEvent eventCode, IntPtr hWnd, int idObject, int idChild, int dwEventThread, Rectangle recordingRect)
    {
        this.eventData.AddDialogClosedEvent(markerid, index, eventCode, hWnd, idObject, idChild, dwEventThread, recordingRect);
    }

    void listener_WindowToForeground(int markerid, int index, AccessibilityHelper.WinEvent eventCode, IntPtr hWnd, int idObject, int idChild, int dwEventThread, bool moveWindowToRecordingArea, Rectangle recordingRect)
    {
        this.eventData.AddForegroundEvent(markerid, index, eventCode, hWnd, idObject, idChild, dwEventThread, moveWindowToRecordingArea, recordingRect);
    }

    #endregion

    /// <summary>
    /// Event that is raised on the recording thread once the starting event has been raised.
    /// Subscribers will always be called on the recording thread.
    /// </summary>
    public event EventHandler RecordingStarting;

    private void NotifyRecordingStarting()
    {
        if (RecordingStarting != null)
        {
            RecordingStarting(this, System.EventArgs.Empty);
        }
    }

    /// <summary>
    /// Event that is raised on the recording thread once the started event has been raised.
    /// Subscribers will always be called on the recording thread.
    /// </summary>
    public event EventHandler RecordingStarted;

    private void NotifyRecordingStarted()
    {
        if (RecordingStarted != null)
        {
            RecordingStarted(this, System.EventArgs.Empty);
        }
    }

    /// <summary>
    /// Event that is raised on the recording thread once the stopping event has been raised.
    /// Subscribers will always be called on the recording thread.
    /// </summary>
    public event EventHandler RecordingStopping;

    private void NotifyRecordingStopping()
    {
        if (RecordingStopping != null)
        {
            RecordingStopping(this, System.EventArgs.Empty);
        }
    }

    /// <summary>
    /// Event that is raised on the recording thread once the stopped event has been raised.
    /// Subscribers will always be called on the recording thread.
    /// </summary>
    public event EventHandler RecordingStopped;

    private void NotifyRecordingStopped()
    {
        if (RecordingStopped != null)
        {
            RecordingStopped(this, System.EventArgs.Empty);
        }
    }

    /// <summary>
    /// Add a marker to the movie to indicate playback can restart
    /// </summary>
    public void ResumePlayback()
    {
        // The flag makes pause and resume idempotent, so repeated clicks never add duplicate
        // markers and the list keeps strict Pause/Resume alternation.
        if (paused)
        {
            paused = false;
            this.playPauseMarkers.Add(this.InsertMarker("Resume"));
            this.listener.Paused = false;
        }
    }

    /// <summary>
    /// Add a marker to the movie to indicate playback should pause
    /// </summary>
    public void PausePlayback()
    {
        if (!paused)
        {
            paused = true;
            this.playPauseMarkers.Add(this.InsertMarker("Pause"));
            this.listener.Paused = true;
        }
    }

    public bool Paused
    {
        get
        {
            return this.paused;
        }
    }

    /// <summary>
    /// Insert a bookmark marker into the stream and return the id of the new marker
    /// </summary>
    public int InsertMarker(string markerName)
    {
        return jtf.Run(() => recorder.InsertMarkerAsync(markerName));
    }

    /// <summary>
    /// Insert a bookmark marker into the stream and record the mapping between the inserted marker id 
    /// and the one used in the input markers and store it
    /// </summary>
    public void StoreMarker(int id, string markerName)
    {
        // The service assigns its own marker id; the pair maps the caller's input marker id to it.
        // A duplicate id throws from the dictionary.
        int markerid = jtf.Run(() => recorder.InsertMarkerAsync(markerName));

        this.storedMarkers.AddMarker(id, markerid);
    }

    /// <summary>
    /// Set whether a line is muted or not.
    /// </summary>
    internal void SetSoundLineMuteValue(int deviceid, int sourceIndex, bool muted)
    {
        jtf.Run(() => recorder.SetSoundLineMuteValueAsync(deviceid, sourceIndex, muted));
    }

    /// <summary>
    /// Return the sound volume settings for the specified volume mixer source
    /// </summary>
    internal void GetVistaSoundVolumeValue(int soundSourceID, out int volume, out int min, out int max)
    {
        var result = jtf.Run(() => recorder.GetVistaSoundVolumeValueAsync(soundSourceID));
        volume = result.Value;
        min = result.Min;
        max = result.Max;
    }


    internal void SetVistaSoundVolumeValue(int soundSourceID, int volume)
    {
        jtf.Run(() => recorder.SetVistaSoundVolumeValueAsync(soundSourceID, volume));
    }

    /// <summary>
    /// Add a new screenshot event at the current time
    /// </summary>
    internal void AddScreenshotEvent()
    {
        // The marker is inserted before the index is taken, so the screenshot event refers to a
        // marker that already exists in the stream.
        this.InputEvents.AddScreenshotEvent(
            this.InsertMarker("screenshot"),
            this.indexer.GetNextIndex(),
            this.RecordingRect.UnwrapLogical());
    }

    public void FinalizeSession()
    {
        // The flag is set before trimming, so it is already true even if the trim throws.
        finalized = true;

        //Remove anything outside the start and end markers
        TrimToRecordingRange();
    }

    /// <summary>
    /// Removes frames outside the start and end markers
    /// </summary>
    void TrimToRecordingRange()
    {
        // Load final movie
        FlashbackEditorManager.Instance.Progress += new ProgressCancelEventHandler(Instance_Progress);
        try
        {
            var editor = FlashbackEditorManager.Instance.Load(this.Filename);
            try
            {
                // playPauseMarkers holds ids in insertion order: FirstFrame, then alternating
                // Pause/Resume ids, then LastFrame, so the editor receives the marked range and its
                // gaps in sequence.
                editor.TrimToRecordingRange(playPauseMarkers);
            }
            finally
            {
                FlashbackEditorManager.Instance.Close(editor);
            }
        }
        finally
        {
            FlashbackEditorManager.Instance.Progress -= new ProgressCancelEventHandler(Instance_Progress);
        }
    }

    void Instance_Progress(ProgressCancelEventArgs args)
    {
        // Same percent scaling as the save progress, reported under a different label so the UI
        // can tell trimming from file closing. Example: 50 of 200 gives 25.
        NotifySaveProgress((int)Math.Round(((float)args.Current / (float)args.Count) * 100), "Analyzing recording...");
    }

    protected override void DisposeManagedResources()
    {
        // Dispose input event listener
        this.listener?.Dispose();
        
        // Clear input events
        ((IDisposable)this.eventData)?.Dispose();


        // The stream is disposed last because the RPC proxy and listeners depend on it.
        this.recorderStream?.Dispose();
    }

    protected override void DisposeUnmanagedResources()
    {
        // no unmanaged code.
    }

    /// <summary>
    /// True if we are between starting and stopping a recording
    /// </summary>
    public bool RecordingActive
    {
        get
        {
            return recordingActive;
        }
        set
        {
            recordingActive = value;
        }
    }

    internal void ResetRecorder()
    {
    }
}
