/*
 * Launches the screen recorder through an injected launcher and, if the launch throws, silently
 * reports the exception and then shows an error message box. A successful launch returns early, so
 * the error path runs only after a failure.
 */
using System;
using System.Threading.Tasks;
using Zaldaren.Model;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.Windows.Forms;
using Microsoft.VisualStudio.Threading;

namespace ElbeLia.ScreenRecorder2
{
    internal sealed class ScreenRecorder2LaunchAction : IScreenRecorder2LaunchAction
    {
        private readonly JoinableTaskFactory joinableTaskFactory;
        private readonly IScreenRecorder2Launcher launcher;
        private readonly IErrorReporter errorReporter;

        public ScreenRecorder2LaunchAction(JoinableTaskFactory joinableTaskFactory, IScreenRecorder2Launcher launcher, IErrorReporter errorReporter)
        {
            this.joinableTaskFactory = joinableTaskFactory;
            this.launcher = launcher;
            this.errorReporter = errorReporter;
        }

        public async Task LaunchAsync()
        {
            try
            {
                await this.launcher.LaunchAsync().ConfigureAwait(true);
                // Returning here skips the error message that follows the catch block.
                return;
            }
            catch (Exception e)
            {
                // If reporting throws, that exception propagates and no message box appears.
                await this.errorReporter.SendSilentlyAsync(e).ConfigureAwait(true);
            }

            await this.ShowLaunchErrorAsync().ConfigureAwait(true);
        }

        private async Task ShowLaunchErrorAsync()
        {
            // The joinable task factory moves execution to the main thread before the message box
            // is shown.
            await this.joinableTaskFactory.SwitchToMainThreadAsync();
            MessageBoxEx.ShowError(Resources.ScreenRecordingLaunchError);
        }
    }
}
