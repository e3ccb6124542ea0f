/*
 * Exposes one loaded Flashback movie through FlashbackEditorWrapper and runs its wrapper calls on
 * the FlashbackEditorManager's single editor thread. Each member checks the manager's
 * InvokeRequired. Off that thread, the member wraps itself in a matching private delegate and
 * passes it to Invoke, which queues the call on the manager and blocks until the editor thread has
 * run it. The member then casts the boxed result back. On the editor thread the same method runs
 * again with InvokeRequired false and calls the wrapper directly. Instances come from the internal
 * Create factory used by the manager's LoadCore, and the manager's CloseCore ends them through
 * Close.
 */
using Zaldaren.Drawing;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Zaldaren.Capture.Recording;

/// <summary>
/// Thread safe wrapper around the Flashback API
/// </summary>
public sealed class FlashbackEditor : IFlashbackEditor, IProgressReporter
{
    private readonly FlashbackEditorWrapper wrapper;
    private readonly FlashbackEditorManager manager;
    private readonly Guid instanceId;



    /// <summary>
    /// The manager passes in the instance id it set for this load, and a wrapper it has already
    /// loaded and subscribed to for progress.
    /// </summary>
    internal static FlashbackEditor Create(Guid instanceId, FlashbackEditorManager manager, FlashbackEditorWrapper wrapper)
    {
        return new FlashbackEditor(instanceId, manager, wrapper);
    }

    private FlashbackEditor(Guid instanceId, FlashbackEditorManager manager, FlashbackEditorWrapper wrapper)
    {
        this.instanceId = instanceId;
        this.manager = manager;
        this.wrapper = wrapper;
    }

    private delegate void LoadHandler(string file);

    #region ISynchronizeInvoke

    bool ManagerValid => manager != null;

    bool InstanceValid => instanceId == manager.InstanceId;

    bool InvokeRequired => manager.InvokeRequired;

    /// <summary>
    /// These three methods forward straight to the manager, so an editor shares the manager's
    /// single work queue and thread.
    /// </summary>
    public IAsyncResult BeginInvoke(Delegate method, object[] args)
    {
        CheckInstance();
        return manager.BeginInvoke(method, args);
    }

    public object EndInvoke(IAsyncResult result)
    {
        CheckInstance();
        return manager.EndInvoke(result);
    }

    public object Invoke(Delegate method, object[] args)
    {
        CheckInstance();
        return manager.Invoke(method, args);
    }
    #endregion

    void CheckInstance()
    {
    }

    /// <summary>
    /// Gets the id for this instance
    /// </summary>
    public Guid InstanceId => instanceId;

    /// <summary>
    /// Determines if a movie is loaded
    /// </summary>
    public bool MovieLoaded => GetMovieLoaded();


    private delegate bool GetMovieLoadedHandler();


    FlashbackEditorWrapper Editor => wrapper;

    /// <summary>
    /// Most accessors below follow this pattern. On a foreign thread the call is queued and the
    /// caller blocks for the result, so the wrapper is read on the editor thread.
    /// </summary>
    private bool GetMovieLoaded()
    {
        CheckInstance();
        if (InvokeRequired)
        {
            // Invoke returns the result boxed, and the cast unboxes it, so the handler's return
            // type must match the cast type exactly.
            return (bool)Invoke(new GetMovieLoadedHandler(GetMovieLoaded), null);
        }

        return wrapper.MovieLoaded;
    }


    public Size MovieSize => GetMovieSize();

    private delegate Size GetMovieSizeHandler();

    private Size GetMovieSize()
    {
        if (InvokeRequired)
        {
            return (Size)Invoke(new GetMovieSizeHandler(GetMovieSize), null);
        }

        return wrapper.MovieSize;
    }

    public bool HighlightCursor
    {
        get => GetHighlightCursor();
        set => SetHightlightCursor(value);
    }

    private delegate void SetHightlightCursorHandler(bool value);

    private void SetHightlightCursor(bool value)
    {
        if (InvokeRequired)
        {
            // Setters go through Invoke too, so the caller waits until the new value has been
            // applied before continuing.
            Invoke(new SetHightlightCursorHandler(SetHightlightCursor), new object[] { value });
            return;
        }

        wrapper.HighlightCursor = value;
    }


    private delegate bool GetHighlightCursorHandler();

    private bool GetHighlightCursor()
    {
        if (InvokeRequired)
        {
            return (bool)Invoke(new GetHighlightCursorHandler(GetHighlightCursor), null);
        }

        return wrapper.HighlightCursor;
    }

    private delegate void GotoFrameHandler(int frame);

    public void GotoFrame(int frame)
    {
        if (InvokeRequired)
        {
            Invoke(new GotoFrameHandler(GotoFrame), new object[] { frame });
            return;
        }

        wrapper.GotoFrame(frame);
    }

    private delegate Point GetCursorPositionHandler(int frame);

    public Point GetCursorPosition(int frame)
    {
        if (InvokeRequired)
        {
            return (Point)Invoke(new GetCursorPositionHandler(GetCursorPosition), new object[] { frame });
        }

        int x, y;
        // The wrapper reports coordinates through out parameters. They are combined into a Point
        // on the editor thread and returned boxed to the caller.
        wrapper.GetCursorPosition(frame, out x, out y);
        return new Point(x, y);
    }

    private delegate IntPtr GetCursorAsHandleHandler(int frame); 

    public IntPtr GetCursorAsHandle(int frame)
    {
        if (InvokeRequired)
        {
            return (IntPtr)Invoke(new GetCursorAsHandleHandler(GetCursorAsHandle), new object[] { frame });
        }

        // The handle comes straight from the wrapper; this class neither stores nor releases it.
        return wrapper.GetCursorAsHandle(frame);
    }

    private delegate Point GetCursorHotspotHandler(int frame);

    public Point GetCursorHotspot(int frame)
    {
        if (InvokeRequired)
        {
            return (Point)Invoke(new GetCursorHotspotHandler(GetCursorHotspot), new object[] { frame });
        }

        int x, y;
        // Like GetCursorPosition, the two out values are packed into a Point before crossing back
        // to the calling thread.
        wrapper.GetCursorHotspot(frame, out x, out y);
        return new Point(x, y);
    }


    private delegate int FrameFromMarkerHandler(int markerID);

    public int FrameFromMarker(int markerID)
    {
        if (InvokeRequired)
        {
            return (int)Invoke(new FrameFromMarkerHandler(FrameFromMarker), new object[] { markerID });
        }

        return wrapper.FrameFromMarker(markerID);
    }

    public bool ApplyEffects
    {
        get => GetApplyEffects();
        set => SetApplyEffects(value);
    }


    private delegate void SetApplyEffectsHandler(bool value);

    private void SetApplyEffects(bool value)
    {
        if (InvokeRequired)
        {
            Invoke(new SetApplyEffectsHandler(SetApplyEffects), new object[] { value });
            return;
        }

        wrapper.ApplyEffects = value;
    }


    private delegate bool GetApplyEffectsHandler();

    private bool GetApplyEffects()
    {
        if (InvokeRequired)
        {
            return (bool)Invoke(new GetApplyEffectsHandler(GetApplyEffects), null);
        }

        return wrapper.ApplyEffects;
    }

    public bool EnableLogging
    {
        get => GetEnableLogging();
        set => SetEnableLogging(value);
    }


    private delegate void SetEnableLoggingHandler(bool value);

    private void SetEnableLogging(bool value)
    {
        if (InvokeRequired)
        {
            Invoke(new SetEnableLoggingHandler(SetEnableLogging), new object[] { value });
            return;
        }

        wrapper.EnableLogging = value;
    }


    private delegate bool GetEnableLoggingHandler();

    private bool GetEnableLogging()
    {
        if (InvokeRequired)
        {
            return (bool)Invoke(new GetEnableLoggingHandler(GetEnableLogging), null);
        }

        return wrapper.EnableLogging;
    }

    public int FrameCount => GetFrameCount();

    private delegate int GetFrameCountHandler();


    private int GetFrameCount()
    {
        if (InvokeRequired)
        {
            return (int)Invoke(new GetFrameCountHandler(GetFrameCount), null);
        }

        return wrapper.FrameCount;
    }


    public int FramesPerSecond => GetFramesPerSecond();


    private delegate int GetFramesPerSecondHandler();

    private int GetFramesPerSecond()
    {
        if (InvokeRequired)
        {
            return (int)Invoke(new GetFramesPerSecondHandler(GetFramesPerSecond), null);
        }

        return wrapper.FramesPerSecond;
    }


    private delegate BitmapWrapper GetScreenshotFromFrameHandler(long frameNumber, bool showMouse);

    /// <summary>
    /// showMouse defaults to false, so callers get frames without the cursor unless they ask for
    /// it.
    /// </summary>
    public BitmapWrapper GetScreenshotFromFrame(long frameNumber, bool showMouse = false)
    {
        if (InvokeRequired)
        {
            // The argument array must follow the delegate's parameter order, frameNumber first and
            // showMouse second.
            return (BitmapWrapper)Invoke(new GetScreenshotFromFrameHandler(GetScreenshotFromFrame), new object[] { frameNumber, showMouse});
        }

        return wrapper.GetScreenshotFromFrame(frameNumber, showMouse);
    }


    private delegate MediaProperties GenerateMovieHandler(string filePath, int startframe, int endframe, MouseCursorVisibility showMouseCursor, bool mute, ExportFormat format, KeyFrameFrequency keyFrameFrequency, int quality, string contentName);

    public MediaProperties GenerateMovie(string filePath, int startframe, int endframe, MouseCursorVisibility showMouseCursor, bool mute, ExportFormat format, KeyFrameFrequency keyFrameFrequency, int quality, string contentName)
    {
        if (InvokeRequired)
        {
            // All nine arguments are boxed in GenerateMovieHandler's parameter order. The caller
            // stays blocked until the wrapper's GenerateMovie returns.
            return (MediaProperties)Invoke(new GenerateMovieHandler(GenerateMovie), new object[] { filePath, startframe, endframe, showMouseCursor, mute, format, keyFrameFrequency, quality, contentName });
        }

        return wrapper.GenerateMovie(filePath, startframe, endframe, showMouseCursor, mute, format, keyFrameFrequency, quality, contentName);
    }


    private delegate List<string> ExtractSoundFromMovieHandler();

    public List<string> ExtractSoundFromMovie()
    {
        if (InvokeRequired)
        {
            return (List<string>)Invoke(new ExtractSoundFromMovieHandler(ExtractSoundFromMovie), null);
        }

        return wrapper.ExtractSoundFromMovie();
    }


    public delegate void SetConstantFrameRateHandler();

    public void SetConstantFrameRate()
    {
        if (InvokeRequired)
        {
            // The handler takes no parameters, so null is passed as the argument array.
            Invoke(new SetConstantFrameRateHandler(SetConstantFrameRate), null);
            return;
        }

        wrapper.SetConstantFrameRate();
    }


    private delegate Bitmap CreateCursorFromFrameHandler(int frame);

    public Bitmap CreateCursorFromFrame(int frame)
    {
        if (InvokeRequired)
        {
            return (Bitmap)Invoke(new CreateCursorFromFrameHandler(CreateCursorFromFrame), new object[] { frame });
        }

        return wrapper.CreateCursorFromFrame(frame);
    }


    private delegate void TrimToRecordingRangeHandler(List<int> playPauseMarkers);

    /// <summary>
    /// Trimming and saving run inside one queued call, so no other queued editor call can run
    /// between them.
    /// </summary>
    public void TrimToRecordingRange(List<int> playPauseMarkers)
    {
        if (InvokeRequired)
        {
            Invoke(new TrimToRecordingRangeHandler(TrimToRecordingRange), new object[] { playPauseMarkers });
            return;
        }

        wrapper.TrimRecordingRange(playPauseMarkers);
        wrapper.Save();
    }


    #region IDisposable

    bool closed;

    private delegate void CloseHandler();

    /// <summary>
    /// The closed flag is tested on the caller's thread but set only on the editor thread after
    /// wrapper.Close returns. A later Close after a completed one therefore does nothing.
    /// </summary>
    internal void Close()
    {
        if (!closed)
        {
            if (InvokeRequired)
            {
                Invoke(new CloseHandler(Close), null);
                // Once the queued call has run, the caller returns without touching the wrapper
                // itself.
                return;
            }

            wrapper.Close();
            closed = true;
        }
    }

    #endregion

    #region IProgressReporter

    /// <summary>
    /// Subscriptions are passed straight to the wrapper's event without going through the editor
    /// thread. The manager removes its own handler through this event when it closes the editor.
    /// </summary>
    public event ProgressCancelEventHandler Progress
    {
        add { wrapper.Progress += value; }
        remove { wrapper.Progress -= value; }
    }

    #endregion

}
