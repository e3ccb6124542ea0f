/*
 * Wraps System.Diagnostics.Process as IProcess so process control can be substituted. Each member
 * forwards to the wrapped process, and disposing the wrapper disposes that process.
 */
using System.Diagnostics;

namespace Zaldaren.Bootstrapper.Application
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    [ExcludeFromCodeCoverage]
    internal sealed class ProcessWrapper : IProcess, IDisposable
    {
        private readonly Process process;

        public int Id
        {
            get { return process.Id; }
        }

        public string ProcessName
        {
            get { return process.ProcessName; }
        }

        /// <summary>
        /// Process.ExitCode throws InvalidOperationException until the process has exited, so check
        /// HasExited or wait first.
        /// </summary>
        public int ExitCode
        {
            get { return process.ExitCode; }
        }

        public bool HasExited
        {
            get { return process.HasExited; }
        }

        public bool EnableRaisingEvents
        {
            get { return process.EnableRaisingEvents; }
            set { process.EnableRaisingEvents = value; }
        }

        public ProcessWrapper(Process process)
        {
            this.process = process;
        }

        /// <summary>
        /// The wrapper owns the process: after Dispose, no member of this wrapper should be used.
        /// </summary>
        public void Dispose()
        {
            process.Dispose();
        }

        public void WaitForExit()
        {
            process.WaitForExit();
        }

        /// <summary>
        /// Returns false if the process is still running when the timeout elapses.
        /// </summary>
        public bool WaitForExit(int milliseconds)
        {
            return process.WaitForExit(milliseconds);
        }

        public bool CloseMainWindow()
        {
            return process.CloseMainWindow();
        }

        public void Kill()
        {
            process.Kill();
        }
    }
}
