using Zaldaren.Capture.Adapter.App.Logging;
using Zaldaren.Capture.Model;
using Microsoft.Extensions.Logging;
using Microsoft.VisualStudio.Threading;
using StreamJsonRpc;
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Zaldaren.Capture.Adapter.App
{
  class Program
  {
    /// <summary>
    /// The numeric values are the process exit codes the parent sees.
    /// </summary>
    enum ExitReason
    {
      ClientDisconnected = 0,
      InvalidArguments = 1,
      ClientMissing = 2,
      ClientTimeout = 3,
      Exception = 10
    }

    /// <summary>
    /// Indicates if logging (e.g. application-logging) is initialized, enabling it to be
    /// used in exception-handlers, etc. Logging WARNING or ERROR logs also causes an EventLog
    /// record to be written, so it is very important that this is not used during startup.
    /// </summary>
    static bool isInitialized;

    /// <summary>
    /// Indicates whether the adapter is in the process of exiting and so should ignore any
    /// exceptions that are raised. This includes suppressing recursion for any exceptions
    /// raised while exiting.
    /// </summary>
    static bool isExiting;

    /// <summary>
    /// Guards the check-and-set of <see cref="isExiting"/> across threads.
    /// </summary>
    static readonly object exitLock = new object();

    [STAThread]
    static void Main(string[] args)
    {
      // Routes UI-thread exceptions to Application_ThreadException instead of the default dialog,
      // so the process exits with a reason code.
      Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
      Application.ThreadException += Application_ThreadException;
      AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

      var arguments = Arguments.Parse(args);

      // Disposing flushes trace output if Main returns without going through EndProcess.
      using (new ApplicationLog(addEventLog: arguments.AddEventLog))
      {
        // Set flag (used for logging and exception-handling logic)
        isInitialized = true;

        // Log application/process start
        Assembly assembly = Assembly.GetExecutingAssembly();
        Loggers.ApplicationLog.LogInformation("Process Startup: {AssemblyName} v{AssemblyVersion} {ChannelId}", assembly.GetName().Name, assembly.GetName().Version, arguments.ChannelId.ToUpperInvariant());
        Loggers.ApplicationLog.LogInformation("Process Arguments: {ProcessArguments}", string.Join(" ", args));

        // Ensure an application type and the instance name are specified. It is up to the adapter to
        // connect via whatever mechanism it uses (e.g. websockets, named-pipes, etc.) and pass a
        // reference to the relevant instance and call back to control that instance.
        if (arguments.Type == ConnectionType.Unknown || arguments.InstanceName == null)
        {
          EndProcess(ExitReason.InvalidArguments);
          return;
        }

        // Creates a named-pipe server using the given instance name (which was supplied as a command-line argument)
        var serverPipe = new NamedPipeServerStream(arguments.InstanceName, PipeDirection.InOut, -1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);

        // Starts a watcher-thread to check for client connection within 5 seconds
        var serverPipeCheck = new Thread(() =>
        {
          // Wait 5s for a connection
          bool connected = false;
          // 500 polls of 10 ms give the 5 second connection window.
          for (int count = 0; count < 500; count++)
          {
            Thread.Sleep(10);

            if (serverPipe.IsConnected)
            {
              connected = true;
              break;
            }
          }

          // If no connection, or after un-connectiong, clean-up and exit
          while (serverPipe.IsConnected)
          {
            Thread.Sleep(100);
          }
          serverPipe.Dispose();
          // Exits as ClientTimeout when the pipe was connected and has since closed; if the
          // Disconnected handler already ran, EndProcess returns without doing anything.
          EndProcess(connected ? ExitReason.ClientTimeout : ExitReason.ClientMissing);
        });
        serverPipeCheck.Start();

        // Wait until client connects
        try
        {
          serverPipe.WaitForConnection();
        }
        catch (Exception)
        {
          // The watcher disposed the pipe when no client came, and ends the process as ClientMissing.
          serverPipeCheck.Join();
        }

        // Setup disconnection handler
        CreateJsonRpc(arguments, serverPipe).Disconnected += (_, __) =>
        {
          // Exit when the client disconnects
          EndProcess(ExitReason.ClientDisconnected);
        };

        // Run
        Application.Run();
      }
    }

    /// <summary>
    /// Create a <see cref="StreamJsonRpc.JsonRpc"/> instance for the given pipe.
    /// </summary>
    static JsonRpc CreateJsonRpc(Arguments arguments, Stream stream)
    {
      // Installs a Windows Forms context on the calling thread so the JoinableTaskFactory treats
      // it as the main thread and can marshal work onto it.
      var context = new WindowsFormsSynchronizationContext();
      SynchronizationContext.SetSynchronizationContext(context);
      var joinableTaskFactory = new JoinableTaskFactory(new JoinableTaskContext(Thread.CurrentThread, context));

      switch (arguments.Type)
      {
        case ConnectionType.Recorder:
          IScreenRecorderApi screenRecorderApi = ScreenRecorderApiAdapter.New(Loggers.Capture, joinableTaskFactory);
          return JsonRpc.Attach(stream, screenRecorderApi);
        case ConnectionType.Editor:
          IScreenRecordingEditor screenRecordingEditor = ScreenRecordingEditorAdapter.New(Loggers.Capture, joinableTaskFactory);
          return JsonRpc.Attach(stream, screenRecordingEditor);
        case ConnectionType.Playback:
          // Playback receives the instance name instead of a logger.
          IScreenRecordingPlayback screenRecordingPlayback = ScreenRecordingPlaybackAdapter.New(arguments.InstanceName, joinableTaskFactory);
          return JsonRpc.Attach(stream, screenRecordingPlayback);
        case ConnectionType.SoundRecorderQuery:
          ISoundRecorder soundRecorderQuery = SoundRecorderQueryAdapter.New(Loggers.Capture, joinableTaskFactory);
          return JsonRpc.Attach(stream, soundRecorderQuery);
        case ConnectionType.SoundRecorder:
          ISoundRecorder soundRecorder = SoundRecorderAdapter.New(Loggers.Capture, joinableTaskFactory);
          return JsonRpc.Attach(stream, soundRecorder);

        default:
          // Unreachable from Main, which exits before this point when Type is Unknown.
          throw new InvalidOperationException();
      }
    }

    /// <summary>
    /// Handles any unhandled exceptions in the application's AppDomain, logs them, and exits with exit-code
    /// 10. Some exception types might still cause the UI-thread exception handler to be called with
    /// subsequent handling (i.e. both exception handlers might get called in the same process instance),
    /// but exit should still result only once.
    /// </summary>
    static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
      // Logging is skipped before initialization so a startup failure writes no warning or error
      // to the event log.
      if (isInitialized)
      {
        if (e.ExceptionObject is Exception exception)
        {
          Loggers.ApplicationLog.LogError(exception, "Encountered an unhandled application-domain exception: {ExceptionMessage}", exception.Message ?? string.Empty);
        }
        else
        {
          // Non-Exception objects can be thrown from other languages, so the object is formatted
          // as text.
          Loggers.ApplicationLog.LogError("Encountered an unhandled application-domain exception: {ExceptionObject}", string.Format("{0}", e.ExceptionObject));
        }
      }

      // Exit
      EndProcess(ExitReason.Exception);
    }

    /// <summary>
    /// Handles any unhandled exceptions on the UI-thread, logs them, and exits with exit-code 10.
    /// Some exception types might still cause the AppDomain's unhandled-exception handler to be
    /// called with subsequent handling (i.e. both exception handlers might get called in the same
    /// process instance), but exit should still result only once.
    /// </summary>
    static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
    {
      if (isInitialized)
      {
        Loggers.ApplicationLog.LogError(e.Exception, "Encountered an unhandled UI-thread exception: {ExceptionMessage}", e.Exception?.Message ?? string.Empty);
      }

      // Exit
      EndProcess(ExitReason.Exception);
    }

    /// <summary>
    /// Writes logs, flushes trace listeners, and exits the application with the specified exit code.
    /// </summary>
    static void EndProcess(ExitReason reason)
    {
      // This method is reentrant, so ensure it's only called once (because it can be called
      // from unexpected places, e.g. routines called by unhandled-exception handlers)
      lock (exitLock)
      {
        if (isExiting)
        {
          return;
        }
        isExiting = true;
      }

      // Log
      if (isInitialized)
      {
        Loggers.ApplicationLog.LogInformation("EndProcess({ExitReason})", reason);
      }

      // Flush
      Trace.Flush();

      // Terminate process
      Environment.Exit((int)reason);
    }
  }
}
