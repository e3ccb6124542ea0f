/*
 * Holds one process-wide logger factory and two named loggers. Constructing ApplicationLog adds
 * trace-source output to the factory, plus Windows event-log output for warnings and above when
 * asked. Each traced message is prefixed with a timestamp and the process, native thread and
 * managed thread ids. Dispose flushes the trace listeners.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.EventLog;
using Microsoft.Extensions.Logging.TraceSource;

namespace Zaldaren.Capture.Adapter.App.Logging
{
  public static class Loggers
  {
    /// <summary>
    /// Both loggers come from the shared static factory, so they write to whatever providers
    /// ApplicationLog adds.
    /// </summary>
    public static readonly ILogger ApplicationLog = Logging.ApplicationLog.LoggerFactory.CreateLogger("ApplicationLog");

    public static readonly ILogger Capture = Logging.ApplicationLog.LoggerFactory.CreateLogger("Capture");
  }

  public sealed class ApplicationLog : IDisposable
  {
    public static readonly ILoggerFactory LoggerFactory = new LoggerFactory();

    sealed class TraceLoggerProvider : ILoggerProvider
    {
      /// <summary>
      /// The switch named "Zaldaren" decides from configuration which levels are traced.
      /// </summary>
      readonly TraceSourceLoggerProvider traceSourceLoggerProvider = new TraceSourceLoggerProvider(new SourceSwitch("Zaldaren"));

      public void Dispose() => traceSourceLoggerProvider.Dispose();

      /// <summary>
      /// Every category gets its own trace-source logger, wrapped so it gains the id prefix.
      /// </summary>
      public ILogger CreateLogger(string categoryName) => new TraceLogger(traceSourceLoggerProvider.CreateLogger(categoryName));
    }

    sealed class TraceLogger : ILogger
    {
      static class kernel32
      {
        [System.Runtime.InteropServices.DllImport("kernel32")]
        public static extern uint GetCurrentThreadId();
      }

      readonly int processId;
      readonly ILogger traceSourceLogger;

      public TraceLogger(ILogger traceSourceLogger)
      {
        this.traceSourceLogger = traceSourceLogger;
        using Process currentProcess = Process.GetCurrentProcess();
        processId = currentProcess.Id;
      }

      public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
      {
        try
        {
          // Wraps the caller's formatter. Each id is written as eight hex digits, so process id
          // 4660 appears as 00001234.
          traceSourceLogger.Log(logLevel, eventId, state, exception, (TState s, Exception e) => string.Format(System.Globalization.CultureInfo.InvariantCulture, "[{0:O}][{1:x8}:{2:x8}:{3:x8}] {4}", DateTimeOffset.Now, processId, kernel32.GetCurrentThreadId(), Thread.CurrentThread.ManagedThreadId, formatter(s, e)));
        }
        catch
        {
          // Suppress any logging exceptions
        }
      }

      public bool IsEnabled(LogLevel logLevel) => traceSourceLogger.IsEnabled(logLevel);

      public IDisposable BeginScope<TState>(TState state) => traceSourceLogger.BeginScope(state);
    }

    public ApplicationLog(bool addEventLog)
    {
      LoggerFactory.AddProvider(new TraceLoggerProvider());
      if (addEventLog)
      {
        LoggerFactory.AddProvider(new EventLogLoggerProvider(new EventLogSettings()
        {
          Filter = (string _, LogLevel logLevel) => logLevel >= LogLevel.Warning
        }));
      }
      // With AutoFlush set, every trace write is flushed at once rather than buffered.
      Trace.AutoFlush = true;
    }

    public void Dispose() => Trace.Flush();
  }
}
