using Zaldaren.Diagnostics;
using Zaldaren.Internal;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace Zaldaren.Capture.Recording;

/// <summary>
/// A singleton that provides synchronized access to the Flashback components 
/// </summary>
public sealed class FlashbackEditorManager : DisposableBase, ISynchronizeInvoke
{
    #region Singleton

    /// <summary>
    /// Serialises starting and stopping the editor thread so two callers cannot both create or join
    /// it.
    /// </summary>
    private static readonly ReaderWriterLockWrapper threadLocker = new ReaderWriterLockWrapper();

    /// <summary>
    /// The manager once created, read without forcing the singleton to be created.
    /// </summary>
    private static volatile FlashbackEditorManager createdEditor;
    private readonly object SyncRoot = new();

    static class FlashbackEditorManagerSingleton
    {
        static FlashbackEditorManagerSingleton() { }
        /// <summary>
        /// The nested class defers creating and starting the manager until Instance is first read;
        /// the explicit static constructor keeps that initialisation lazy.
        /// </summary>
        internal static readonly FlashbackEditorManager instance = FlashbackEditorManager.Create();

        public static bool IsEditorRunning => instance != null;
    }

    /// <summary>
    /// Gets the current instance of the class
    /// </summary>
    public static FlashbackEditorManager Instance => FlashbackEditorManagerSingleton.instance;

    /// <summary>
    /// Returns true if the FlashbackEditorManager is running - required
    /// for the UI to know whether it shoud call shutdown.
    /// </summary>
    public static bool IsRunning => createdEditor?.Running == true;

    static FlashbackEditorManager Create() 
    { 
        var editor = new FlashbackEditorManager();
        editor.Start();
        createdEditor = editor;
        return editor;
    }
    #endregion

    private Thread thread;
    readonly AutoResetEvent morework;
    readonly ManualResetEvent exit;
    readonly WaitHandle[] waitevents;
    /// <summary>
    /// WaitAny returns the index of the signalled handle, so this must match the position of the
    /// exit event in waitevents.
    /// </summary>
    private const int EXIT_EVENT_INDEX = 1;
    readonly Queue<RecordingThreadWorkItem> workitems;
    Guid instanceId;
    volatile bool queueBlocked;
    volatile bool isRunning;

    private FlashbackEditorManager()
    {
        morework = new AutoResetEvent(false);
        exit = new ManualResetEvent(false);
        waitevents = new WaitHandle[2];
        waitevents[0] = morework;
        waitevents[1] = exit;
        workitems = new Queue<RecordingThreadWorkItem>();
    }

    /// <summary>
    /// Creates a new FlashbackEditor
    /// </summary>
    /// <param name="filename"></param>
    /// <returns></returns>
    public IFlashbackEditor Load(string filename)
    {
        if (InvokeRequired)
        {
            return (IFlashbackEditor)Invoke(new LoadHandler(Load), new object[] { filename });
        }

        return LoadCore(filename);
    }

    private delegate IFlashbackEditor LoadHandler(string filename);

    IFlashbackEditor LoadCore(string filename)
    {
        // Replacing the instance id marks editors from any earlier load as stale.
        lock (SyncRoot)
        {
            InstanceId = Guid.NewGuid();
            var wrapper = new FlashbackEditorWrapper();
            wrapper.Progress += wrapper_Progress;
            wrapper.Load(filename);
            var editor = FlashbackEditor.Create(InstanceId, this, wrapper);
            return editor;
        }
    }

    /// <summary>
    /// Use this to forward progress events from Flashback to the 
    /// user
    /// </summary>
    public event ProgressCancelEventHandler Progress;

    void wrapper_Progress(ProgressCancelEventArgs args)
    {
        OnProgress(args);
    }

    void OnProgress(ProgressCancelEventArgs args)
    {
        if (Progress != null) 
        {
            Progress(args);
        }
    }

    private delegate void CloseHandler(IFlashbackEditor editor);

    /// <summary>
    /// Closes the editor
    /// </summary>
    /// <param name="editor"></param>
    public void Close(IFlashbackEditor editor)
    {
        if (InvokeRequired)
        {
            Invoke(new CloseHandler(Close), new object[] { editor });
            return;
        }

        CloseCore(editor);
    }

    void CloseCore(IFlashbackEditor editor)
    {
        lock (SyncRoot)
        {
            // A new id is issued on close as well, so the closed editor no longer matches the
            // current instance.
            InstanceId = Guid.NewGuid();
            var wrapper = editor as FlashbackEditor;
            if (wrapper != null)
            {
                wrapper.Progress -= wrapper_Progress;
                wrapper.Close();
            }
        }
    }

    /// <summary>
    /// Gets or sets the current instance id to insure that no editor events
    /// are handled by an object created using a previous instance
    /// </summary>
    public Guid InstanceId
    {
        get
        {
            lock (SyncRoot)
            {
                return instanceId;
            }
        }
        private set
        {
            lock (SyncRoot)
            {
                instanceId = value;
            }
        }
    }

    /// <summary>
    /// Wait handles that are used to block the thread until there
    /// is work to do, or a signal that it is time to exit.
    /// </summary>
    WaitHandle[] WaitEvents
    {
        get
        {
            return waitevents;
        }
    }

    void QueueWorkItem(RecordingThreadWorkItem workItem)
    {
        lock (SyncRoot)
        {
            workitems.Enqueue(workItem);
            // The auto-reset event wakes the thread once; it then drains the whole queue, so items
            // queued together need not each produce a wake-up.
            morework.Set();
        }
    }

    void ResetQueue()
    {
        lock (SyncRoot)
        {
            workitems.Clear();
            QueueBlocked = false;
        }
    }

    bool QueueEmpty
    {
        get
        {
            lock (SyncRoot)
            {
                if (workitems.Count > 0)
                {
                    return false;
                }
                return true;
            }
        }
    }

    /// <summary>
    /// The emptiness check and the dequeue take the lock separately, which holds only because the
    /// editor thread is the sole consumer.
    /// </summary>
    RecordingThreadWorkItem GetNext()
    {
        if (QueueEmpty)
        {
            return null;
        }

        lock (SyncRoot)
        {
            return workitems.Dequeue();
        }
    }

    /// <summary>
    /// Prevents any new work items being queued when set to true
    /// </summary>
    bool QueueBlocked
    {
        get => queueBlocked;
        set => queueBlocked = value;
    }

    /// <summary>
    /// Start the thread and enable synchronized access to the focus recording api
    /// </summary>
    void Start()
    {
        using (threadLocker.WriteLock)
        {
            if (!Running)
            {
                isRunning = true;
                ResetQueue();
                exit.Reset();
                morework.Reset();
                thread = new Thread(EditorThread);
                // The thread is STA because the Flashback components are driven through a
                // single-threaded apartment.
                thread.SetApartmentState(ApartmentState.STA);
                thread.Name = "Flashback Editor Thread";
                thread.Start();
            }
        }
    }

    /// <summary>
    /// Stop the thread and disallow synchronized access to the recording api
    /// </summary>
    public void StopAndWaitToComplete()
    {
        using (threadLocker.WriteLock)
        {
            if (Running)
            {
                isRunning = false;
                exit.Set();
                // Joining in short slices while pumping messages keeps the UI thread responsive
                // and lets work items that wait on it finish.
                while (!thread.Join(10))
                {
                    Application.DoEvents();
                }
                thread = null;
                // A collection is forced here so finalisers of released Flashback objects run
                // after the thread stops.
                GC.Collect();
            }
        }
    }

    /// <summary>
    /// Determines if the thread is running
    /// </summary>
    public bool Running => isRunning;

    void EditorThread(object state)
    {
        Loggers.Capture.LogInformation(
            "** {ThreadName}: Flashback Editor Thread Starting ***",
            Thread.CurrentThread.Name ?? string.Empty);

        // Runs until the exit event is signalled; a morework signal drains the queue and the loop
        // waits again.
        while (WaitHandle.WaitAny(WaitEvents) != EXIT_EVENT_INDEX)
        {
            ProcessMessageQueue();
        }
        // After exit, new calls are refused and the items already queued are run once more so none
        // is left waiting forever.
        lock (SyncRoot)
        {
            QueueBlocked = true;
        }
        ProcessMessageQueue();

        Loggers.Capture.LogInformation(
            "** {ThreadName}: Flashback Editor Thread Stopped ***",
            Thread.CurrentThread.Name ?? string.Empty);
    }

    void ProcessMessageQueue()
    {
        while (!QueueEmpty)
        {
            var item = GetNext();
            item.CallBack();

            // The depth is read without the lock, so it is approximate and used only in the log.
            Loggers.Capture.LogInformation(
                "** {ThreadName}: Depth = {QueueDepth}, Method Executed {WorkItem} ***",
                Thread.CurrentThread.Name ?? string.Empty,
                workitems.Count,
                item.ToString());
        }
    }

    // ISynchronizeInvoke
    public IAsyncResult BeginInvoke(Delegate method, object[] args)
    {
        var workItem = new RecordingThreadWorkItem(null, method, args);
        // A refused item is signalled at once with Completed false and a null return value, so
        // waiting callers never block on a stopped thread.
        lock (SyncRoot)
        {
            if (QueueBlocked)
            {
                // The queue has been blocked so we cannot process the work item
                // Indicate that it is completed immediatley
                workItem.Signal();
                workItem.Completed = false;
            }
            else
            {
                QueueWorkItem(workItem);
            }
        }
        return workItem;
    }

    public object EndInvoke(IAsyncResult result)
    {
        // Blocks the caller until the editor thread has run the item or it was refused.
        result.AsyncWaitHandle.WaitOne();
        return ((RecordingThreadWorkItem)result).MethodReturnedValue;
    }

    public object Invoke(Delegate method, object[] args)
    {
        var async = BeginInvoke(method, args);

        return EndInvoke(async);
    }

    /// <summary>
    /// Microsoft.VisualStudio.Threading checks this property on ISynchronizeInvoke
    /// Implementing the interface is not enough, by default this property
    /// returns false.
    /// </summary>
    public bool InvokeRequired => thread?.ManagedThreadId != Thread.CurrentThread.ManagedThreadId;

    #region IDisposable

    protected override void DisposeManagedResources()
    {
    }

    protected override void DisposeUnmanagedResources()
    {
    }

    #endregion
}
