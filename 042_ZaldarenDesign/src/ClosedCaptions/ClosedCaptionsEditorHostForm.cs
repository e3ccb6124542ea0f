/*
 * Shows an invisible modal form over a parent window while an external closed captions editor
 * process runs, then turns the editor's exit code into a return code. RunEditor builds the form
 * and blocks in ShowDialog. OnShown launches the editor on a worker task, waits for it to exit and
 * then closes the form, which lets ShowDialog return. The form and its ClosedCaptionsEditorProcess
 * share the editor's window handle, which the click and focus handlers use to keep the editor in
 * front.
 */
using System;
using System.Media;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.ClosedCaptions;
using Zaldaren.Configuration;
using Zaldaren.Design.Properties;
using Zaldaren.Diagnostics;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms;
using Microsoft.Extensions.Logging;

namespace Zaldaren.Design.ClosedCaptions
{
    internal sealed class ClosedCaptionsEditorHostForm : Form
    {
        private readonly ILogger logger;        
        private readonly ClosedCaptionsEditorProcess closedCaptionsEditorProcess;

        /// <summary>
        /// Stays -1 unless WaitForExit returns, so a failed launch or an exception leaves -1 for
        /// GetReturnCode.
        /// </summary>
        private int editorProcessExitCode = -1;

        private ClosedCaptionsEditorHostForm(ILogger logger, ClosedCaptionsEditorArguments editorArguments)
        {
            this.logger = logger;
            this.closedCaptionsEditorProcess = new ClosedCaptionsEditorProcess(editorArguments);
        }

        protected override async void OnShown(EventArgs e)
        {
            base.OnShown(e);

            bool editorLaunchedSuccessfully = false;
            try
            {
                using (new WaitCursor())
                {
                    // The work runs on a thread-pool task because Launch can wait up to 30 seconds
                    // for the window handle and WaitForExit blocks until the editor ends;
                    // ConfigureAwait(true) brings the finally block back to the UI thread, where
                    // the message box and Close must run.
                    await Task.Run(() =>
                    {
                        logger.LogInformation("Launching closed captions editor process.");

                        // Any result other than Started, including a missing window handle,
                        // returns early with the flag still false.
                        if (this.closedCaptionsEditorProcess.Launch() != ClosedCaptionsEditorLaunchResult.Started)
                        {
                            logger.LogError("Failed to start closed captions editor process.");
                            return;
                        }

                        // If we reached this point then it means we were able to successfully
                        // launch the editor process and register it as our child process.
                        editorLaunchedSuccessfully = true;

                        // Invoke runs the call on the form's UI thread, since this lambda runs on
                        // a worker thread.
                        Invoke((MethodInvoker)(() => user32.BringWindowToTop(this.closedCaptionsEditorProcess.WindowHandle)));

                        this.editorProcessExitCode = this.closedCaptionsEditorProcess.WaitForExit();
                    }).ConfigureAwait(true);
                }
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Closed captions editor process failed.");
            }
            finally
            {
                // True only once Launch returned Started, so an exception thrown after that point
                // is logged but shows no message.
                if (!editorLaunchedSuccessfully)
                {
                    MessageBoxEx.Show(this, Properties.Resources.ClosedCaptionsEditorProcessFailedToStart);
                }

                // Closing the form ends the ShowDialog call in RunEditor, which then reads the
                // stored exit code.
                Close();
            }
        }

        protected override void OnClick(EventArgs e)
        {
            if (this.closedCaptionsEditorProcess.WindowHandle == IntPtr.Zero) return;

            user32.BringWindowToTop(this.closedCaptionsEditorProcess.WindowHandle);
            SystemSounds.Beep.Play();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            if (this.closedCaptionsEditorProcess.WindowHandle == IntPtr.Zero) return;
            user32.BringWindowToTop(this.closedCaptionsEditorProcess.WindowHandle);
        }

        /// <summary>
        /// Releases the editor process and then the form's own resources through base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                closedCaptionsEditorProcess?.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Helpers

        internal static ClosedCaptionsEditorReturnCode RunEditor(Form parentForm, ClosedCaptionsEditorArguments editorArguments)
        {
            using (var editorHost = new ClosedCaptionsEditorHostForm(Loggers.ClosedCaptionsEditorHost, editorArguments))
            {
                editorHost.Width = parentForm.Width;
                editorHost.Height = parentForm.Height;

                editorHost.ShowInTaskbar = false;
                // Zero opacity, no border and no taskbar entry keep the host out of sight while
                // ShowDialog still blocks input to the parent form.
                editorHost.Opacity = 0;
                editorHost.FormBorderStyle = FormBorderStyle.None;
                editorHost.StartPosition = FormStartPosition.CenterParent;

                editorHost.ShowDialog(parentForm);

                return GetReturnCode(editorHost.editorProcessExitCode);
            }
        }

        private static ClosedCaptionsEditorReturnCode GetReturnCode(int processExitCode)
        {
            // Codes -1, 0 and 1 are cast directly to the enum; any other code, such as 5, maps to
            // Error.
            if (processExitCode >= -1 && processExitCode <= 1)
            {
                return (ClosedCaptionsEditorReturnCode)processExitCode;
            }
            else
            {
                return ClosedCaptionsEditorReturnCode.Error;
            }
        }

        #endregion
    }
}
