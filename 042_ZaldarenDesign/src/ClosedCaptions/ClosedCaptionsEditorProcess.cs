/*
 * Starts the closed captions editor executable from the entry assembly's directory and waits for
 * it to report its window handle on standard output. The constructor builds the Process and throws
 * InvalidOperationException if the directory or executable is missing. Launch starts it and blocks
 * until the output handler sets the handle or 30 seconds pass, and WaitForExit then blocks until
 * the editor ends. Dispose kills a still-running editor before releasing the process and the wait
 * event.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Zaldaren.ClosedCaptions;
using Zaldaren.Configuration;

namespace Zaldaren.Design.ClosedCaptions
{
    internal sealed class ClosedCaptionsEditorProcess : IDisposable
    {
        private const string EditorProcessName = "Zaldaren.ClosedCaptionsEditor.exe";
        private const int EditorWindowHandleTimeoutMs = 30000;

        private readonly Process editorProcess;
        /// <summary>
        /// Manual-reset, so once the handle arrives the event stays set; Launch waits on it.
        /// </summary>
        private readonly ManualResetEvent windowHandleResetEvent;

        internal bool HasExited => this.editorProcess.HasExited;

        internal bool HasStarted { get; private set; }

        internal int Id => this.editorProcess.Id;

        internal IntPtr WindowHandle { get; private set; }

        internal ClosedCaptionsEditorProcess(ClosedCaptionsEditorArguments editorArguments)
        {
            this.editorProcess = this.CreateEditorProcess(editorArguments);
            this.windowHandleResetEvent = new ManualResetEvent(false);
        }

        public void Dispose()
        {
            this.TryKill();
            this.editorProcess?.Dispose();
            this.windowHandleResetEvent?.Dispose();
            this.HasStarted = false;
        }

        internal ClosedCaptionsEditorLaunchResult Launch()
        {
            this.HasStarted = this.editorProcess.Start();
            // Output is read asynchronously so OutputDataReceived can fire while Launch waits
            // below.
            this.editorProcess.BeginOutputReadLine();

            if (!this.HasStarted)
            {
                return ClosedCaptionsEditorLaunchResult.FailedToStartProcess;
            }

            this.windowHandleResetEvent.WaitOne(TimeSpan.FromMilliseconds(EditorWindowHandleTimeoutMs));

            // The wait result is ignored; a zero handle means no HANDLE line arrived within the
            // timeout.
            if (this.WindowHandle == IntPtr.Zero)
            {
                return ClosedCaptionsEditorLaunchResult.FailedToLocateWindowHandle;
            }
            else
            {
                return ClosedCaptionsEditorLaunchResult.Started;
            }
        }

        internal int WaitForExit()
        {
            this.editorProcess.WaitForExit();
            this.HasStarted = false;
            return this.editorProcess.ExitCode;
        }

        #region Helpers

        private Process CreateEditorProcess(ClosedCaptionsEditorArguments editorArguments)
        {
            var workingDirectory = Path.GetDirectoryName(AssemblyEx.GetEntryAssemblyLocation());

            if (string.IsNullOrEmpty(workingDirectory))
            {
                throw new InvalidOperationException("Unable to determine application path");
            }

            var editorFullName = Path.Combine(workingDirectory, EditorProcessName);

            if (!File.Exists(editorFullName))
            {
                throw new InvalidOperationException($"Unable to find captions editor process at path '{editorFullName}'");
            }

            var editorProcess = new Process
            {
                StartInfo =
                {
                    FileName = editorFullName,
                    WorkingDirectory = workingDirectory,
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    Arguments = editorArguments.ToCommandLineArguments()
                }
            };

            editorProcess.OutputDataReceived += EditorProcess_OutputDataReceived;

            return editorProcess;
        }

        private void EditorProcess_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            // Skips null data, which marks the end of the stream, and any line not starting with
            // the HANDLE: prefix.
            if (e.Data is not { } editorData || !editorData.StartsWith("HANDLE:"))
            {
                return;
            }

            // The rest of the line must be a decimal integer, otherwise long.Parse throws; for
            // example HANDLE:1234 gives a handle of 1234.
            var windowHandle = long.Parse(e.Data.Substring("HANDLE:".Length));

            this.WindowHandle = new IntPtr(windowHandle);
            // Unsubscribing after the first handle line means later output is ignored and the
            // event is set only once.
            this.editorProcess.OutputDataReceived -= EditorProcess_OutputDataReceived;
            this.windowHandleResetEvent.Set();
        }

        private void TryKill()
        {
            try
            {
                if (this.editorProcess?.HasExited != true)
                {
                    // Exceptions are ignored, for example HasExited throwing when the process was
                    // never started, so Dispose can still release the other resources.
                    this.editorProcess?.Kill();
                }
            }
            catch { }
        }

        #endregion
    }
}
