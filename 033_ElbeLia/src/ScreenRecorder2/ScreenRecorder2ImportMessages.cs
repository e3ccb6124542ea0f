using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.Diagnostics;
using Zaldaren.Windows.Forms;
using Microsoft.Extensions.Logging;
using Microsoft.VisualStudio.Threading;

namespace ElbeLia.ScreenRecorder2
{
    /// <summary>
    /// The two messages the Screen Recorder 2 import flow can end with: the recording is now in the
    /// Media Library; or the import failed or was not added, so say so and offer to show the
    /// recording file itself.
    /// </summary>
    internal static class ScreenRecorder2ImportMessages
    {
        private static readonly ILogger Logger = Loggers.Capture;

        public static void ShowSavedToMediaLibrary()
        {
            MessageBoxEx.ShowInformation(Properties.Resources.ScreenRecorder2ImportSavedToMediaLibrary);
        }

        public static async Task ShowNotAddedAsync(string videoPath, bool videoExists)
        {
            // With no video file there is nothing to show, so only the failure text appears.
            if (!videoExists)
            {
                MessageBoxEx.ShowError(Properties.Resources.ScreenRecorder2ImportFailed);
                return;
            }

            // The bracketed suffix carries a Yes result and its label in the message text, and
            // that result is checked next.
            DialogResult dialogResult = MessageBoxEx.Show(
                $"{Properties.Resources.ScreenRecorder2ImportNotAdded} [{DialogResult.Yes}|{Properties.Resources.ScreenRecorder2ImportShowRecording}]",
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);

            if (dialogResult != DialogResult.Yes)
            {
                return;
            }

            // Moves off the UI thread before starting Explorer, so the message box thread is not
            // blocked.
            await TaskScheduler.Default;

            // Quotes are stripped from the path so it cannot end the quoted /select argument
            // early.
            try
            {
                using Process process = Process.Start(new ProcessStartInfo(
                    "explorer.exe",
                    $"/select,\"{videoPath?.Replace("\"", string.Empty)}\"")
                {
                    UseShellExecute = true
                });
            }
            catch (Win32Exception exception)
            {
                // Failing to open Explorer is only logged; the user has already seen the error
                // message.
                Logger.LogWarning(exception,
                    "Showing the Screen Recorder 2 recording {VideoPath} in Explorer failed.",
                    videoPath);
            }
        }
    }
}
