using System.Diagnostics;
using System.IO;

namespace Zaldaren.Diagnostics
{
    /// <summary>
    /// Network tracing into SystemNetwork.log in the logs folder: while enabled, a trace listener
    /// writes there (the System.Net trace sources report through the trace listeners).
    /// </summary>
    public sealed class SystemNetworkLogging : ISystemNetworkLogging
    {
        private readonly ILogsDirectory logsDirectory;
        private TextWriterTraceListener listener;

        public SystemNetworkLogging(ILogsDirectory logsDirectory)
        {
            this.logsDirectory = logsDirectory;
        }

        public bool IsEnabled => listener != null;

        public void Enable()
        {
            if (listener != null) return;
            Directory.CreateDirectory(logsDirectory.UserPath);
            listener = new TextWriterTraceListener(Path.Combine(logsDirectory.UserPath, "SystemNetwork.log"));
            Trace.Listeners.Add(listener);
            Trace.AutoFlush = true;
        }

        public void Disable()
        {
            if (listener == null) return;
            Trace.Listeners.Remove(listener);
            listener.Dispose();
            listener = null;
        }
    }
}
