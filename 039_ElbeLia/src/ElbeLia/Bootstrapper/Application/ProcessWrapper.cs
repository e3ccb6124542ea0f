/*
 * Adapts System.Diagnostics.Process to IProcess by forwarding each member unchanged; disposing the
 * wrapper disposes the wrapped Process.
 */
using System.Diagnostics;

namespace ElbeLia.Bootstrapper.Application
{
    internal sealed class ProcessWrapper : IProcess
    {
        private readonly global::System.Diagnostics.Process process;

        public int Id => process.Id;

        public string ProcessName => process.ProcessName;

        /// <summary>
        /// As with the underlying Process property, reading this before the process has exited
        /// throws.
        /// </summary>
        public int ExitCode => process.ExitCode;

        public bool HasExited => process.HasExited;

        public bool EnableRaisingEvents
        {
            get => process.EnableRaisingEvents;
            set => process.EnableRaisingEvents = value;
        }

        public ProcessWrapper(global::System.Diagnostics.Process process) => this.process = process;

        public void Dispose() => process.Dispose();

        public void WaitForExit() => process.WaitForExit();
        public bool WaitForExit(int milliseconds) => process.WaitForExit(milliseconds);
        public bool CloseMainWindow() => process.CloseMainWindow();
        public void Kill() => process.Kill();
    }
}
