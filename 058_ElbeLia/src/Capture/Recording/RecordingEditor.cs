/*
 * Guards one shared flashback editor. Each user brackets its work with BeginUsingEditor and
 * EndUsingEditor. Begin takes the static EditLock through Monitor and adds a named reference to a
 * ReferenceCounter. The counter is given OnBeginUpdate and OnEndUpdate as callbacks, which load
 * the editor from the stored filename and then close it and clear the state. Because Monitor locks
 * are per thread and re-entrant, both calls must be made on the same thread, and nested use on
 * that thread is allowed.
 */
using Diagnostics = Zaldaren.Diagnostics;
using System;
using System.Threading;
using Zaldaren.Capture.Recording;
using Zaldaren.Utility;
using Microsoft.Extensions.Logging;

namespace ElbeLia.Capture.Recording
{
    public sealed class RecordingEditor : IRecordingEditor, IProgressReporter
    {
        private IFlashbackEditor editor;
        private IRecordingBase recording;
        private string filename;
        private ReferenceCounter _editorCounter;

        public IFlashbackEditor Editor
        {
            get { return editor; }
        }

        public IRecordingBase Recording
        {
            get { return recording; }
        }

        /// <summary>
        /// Created lazily on first use, so the begin and end callbacks are bound only once per
        /// instance.
        /// </summary>
        private ReferenceCounter EditingCounter
        {
            get
            {
                if (_editorCounter == null)
                {
                    _editorCounter =
                        new ReferenceCounter("Recording Editor", OnBeginUpdate, OnEndUpdate);
                }

                return _editorCounter;
            }
        }

        public event ProgressCancelEventHandler Progress
        {
            // Subscriptions go to the singleton manager, so handlers see progress from every
            // editor the manager loads, not only this one.
            add { FlashbackEditorManager.Instance.Progress += value; }
            remove { FlashbackEditorManager.Instance.Progress -= value; }
        }

        private void OnBeginUpdate(object sender, EventArgs e)
        {
            lock (this)
            {
                // Loads from whatever filename the first BeginUsingEditor stored.
                editor = FlashbackEditorManager.Instance.Load(filename);
            }
        }

        private void OnEndUpdate(object sender, EventArgs e)
        {
            lock (this)
            {
                recording = null;
                filename = null;
                FlashbackEditorManager.Instance.Close(editor);
                editor = null;
            }
        }

        /// <summary>
        /// Static, so every RecordingEditor instance serializes on the same lock.
        /// </summary>
        public static readonly object EditLock = new object();

        public object BeginUsingEditor(string name, string filename)
        {
            if (Diagnostics.Loggers.Capture.IsEnabled(Microsoft.Extensions.Logging.LogLevel.Information))
            {
                Diagnostics.Loggers.Capture.LogInformation(
                    "Acquiring recording editor EditLock for {EditorOperation}: Thread = {ThreadName}, stack: {EditorStackTrace}",
                    name, Thread.CurrentThread.Name, new System.Diagnostics.StackTrace().ToString());
            }

            Monitor.Enter(EditLock);

            // Only the first user chooses the file. Nested users share the editor already opened
            // for it.
            if (!this.UsingEditor)
                this.filename = filename;

            return EditingCounter.AddRef(name);
        }

        public object BeginUsingEditor(string name, IRecordingBase recording)
        {
            if (Diagnostics.Loggers.Capture.IsEnabled(Microsoft.Extensions.Logging.LogLevel.Information))
            {
                Diagnostics.Loggers.Capture.LogInformation(
                    "Acquiring recording editor EditLock for {EditorOperation}: Thread = {ThreadName}, stack: {EditorStackTrace}",
                    name, Thread.CurrentThread.Name, new System.Diagnostics.StackTrace().ToString());
            }

            Monitor.Enter(EditLock);

            // An editor opened by filename gets its recording attached only if the recording
            // points at that same file. Otherwise, with no recording yet, the given recording and
            // its file are adopted.
            if (UsingEditor && !String.IsNullOrEmpty(filename) && this.recording == null)
            {
                if (filename == recording.FbrFilename)
                {
                    this.recording = recording;
                }
            }
            else if (this.recording == null)
            {
                this.recording = recording;
                filename = recording.FbrFilename;
            }

            return EditingCounter.AddRef(name);
        }

        public void EndUsingEditor(object state)
        {
            // The reference is released before Monitor.Exit. This way the end callback, which
            // closes the editor, still runs under EditLock.
            EditingCounter.Release(state);
            
            if (Diagnostics.Loggers.Capture.IsEnabled(Microsoft.Extensions.Logging.LogLevel.Information))
            {
                Diagnostics.Loggers.Capture.LogInformation(
                    "Releasing recording editor EditLock: Thread = {ThreadName}, stack: {EditorStackTrace}",
                    Thread.CurrentThread.Name, new System.Diagnostics.StackTrace().ToString());
            }

            // Throws if the calling thread does not hold EditLock, which is why Begin and End must
            // be paired on one thread.
            Monitor.Exit(EditLock);
        }

        public bool UsingEditor
        {
            get { return EditingCounter.Busy; }
        }
    }
}
