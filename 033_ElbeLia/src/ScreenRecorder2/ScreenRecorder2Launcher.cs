/*
 * Runs an external recorder executable as a child process, serves it over a per-session named pipe
 * with StreamJsonRpc, and imports the recording it produces. LaunchAsync admits one caller at a
 * time and repeats LaunchCoreAsync while the import asks to record again. Each session starts the
 * pipe-accept task before the child, hides the main form, and waits on the host's SessionCompleted
 * signal. Child exit, pipe failure, cancellation and disposal all end that wait through
 * SignalSessionCancelled. Session generations let late exit events from an older session be
 * ignored, and teardown runs only when sessionLifecycle.TryBeginCleanup returns true.
 */
namespace ElbeLia.ScreenRecorder2
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.IO.Pipes;
    using System.Runtime.ExceptionServices;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using Zaldaren;
    using Zaldaren.Configuration;
    using Zaldaren.Diagnostics;
    using Zaldaren.Runtime.Remoting;
    using Zaldaren.ScreenRecorder.Model;
    using ElbeLia;
    using ElbeLia.Forms;
    using ElbeLia.ScreenRecorder2;
    using Microsoft.Extensions.Logging;
    using Microsoft.VisualStudio.Threading;
    using Nerdbank.Streams;
    using StreamJsonRpc;
    using StreamJsonRpc.Protocol;
    using IAsyncDisposable = System.IAsyncDisposable;

    /// <summary>
    /// Owns at most one child process and one session token source at a time; both are created in
    /// LaunchCoreAsync and released by DisposeSessionResources.
    /// </summary>
    internal sealed class ScreenRecorder2Launcher : IScreenRecorder2Launcher, IAsyncDisposable, IDisposable
    {
        /// <summary>
        /// Looked up beside the entry assembly by GetExecutablePath.
        /// </summary>
        private const string ExecutableFileName = "Zaldaren 360 Screen Recorder.exe";
        private static readonly ILogger Logger = Loggers.Capture;
        /// <summary>
        /// Applied once after CloseMainWindow and again after Kill, so graceful cleanup can wait
        /// about six seconds in the worst case.
        /// </summary>
        private static readonly TimeSpan ChildCloseTimeout = TimeSpan.FromSeconds(3);
        /// <summary>
        /// Taken with a zero timeout in LaunchAsync, so a second launch is rejected at once rather
        /// than queued.
        /// </summary>
        private readonly SemaphoreSlim launchLock = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Hands out session generations and gates cleanup, so a stale exit event or a second
        /// cleanup attempt does nothing.
        /// </summary>
        private readonly ScreenRecorder2SessionLifecycle sessionLifecycle = new ScreenRecorder2SessionLifecycle();
        private readonly JoinableTaskFactory joinableTaskFactory;
        private readonly ScreenRecorder2Host host;
        private readonly IScreenRecorder2ImportService importService;
        /// <summary>
        /// Cancelling this ends the SessionCompleted wait, the pipe-accept task and its RPC loop
        /// together.
        /// </summary>
        private CancellationTokenSource? sessionCts;
        private Process? childProcess;
        /// <summary>
        /// Checked on entry to Dispose, DisposeAsync and LaunchAsync, and between record-again
        /// iterations so disposal stops the loop after the current session.
        /// </summary>
        private bool isDisposed;

        public ScreenRecorder2Launcher(
            JoinableTaskFactory joinableTaskFactory,
            ScreenRecorder2Host host,
            IScreenRecorder2ImportService importService)
        {
            this.joinableTaskFactory = joinableTaskFactory;
            this.host = host;
            this.importService = importService;
        }

        public void Dispose()
        {
            if (this.isDisposed)
            {
                return;
            }

            this.isDisposed = true;
            // Wakes a LaunchCoreAsync that is blocked on SessionCompleted so it can unwind.
            this.host.SignalSessionCancelled();

            // Dispose cannot await, so it kills the child outright instead of the close-then-wait
            // sequence in CleanupSessionAsync.
            if (this.sessionLifecycle.TryBeginCleanup())
            {
                this.CancelSessionBestEffort();
                this.KillChildBestEffort();
                this.DisposeSessionResources();
                this.sessionLifecycle.CompleteCleanup();
                this.host.ResetSession();
            }

            // Once this is disposed, LaunchAsync's finally skips Release because isDisposed is
            // already true.
            this.launchLock.Dispose();
        }

        public async ValueTask DisposeAsync()
        {
            if (this.isDisposed)
            {
                return;
            }

            this.isDisposed = true;
            this.host.SignalSessionCancelled();
            // Unlike Dispose, this goes through the graceful CloseMainWindow path before any kill.
            await this.CleanupSessionAsync().ConfigureAwait(false);
            this.launchLock.Dispose();
        }

        public async Task LaunchAsync()
        {
            ObjectDisposedException.ThrowIf(this.isDisposed, this);

            if (!Features.ScreenRecorder2.IsAvailable())
            {
                throw new ScreenRecorder2LaunchRejectedException("Screen Recorder 2 is not available.");
            }

            // WaitAsync(0) returns false immediately when another session holds the lock.
            if (!await this.launchLock.WaitAsync(0).ConfigureAwait(false))
            {
                throw new ScreenRecorder2LaunchRejectedException("A Screen Recorder 2 session is already in progress.");
            }

            try
            {
                bool recordAgain;
                // Each iteration is a full session with a new session id, pipe and child process;
                // it repeats only while the import reports RecordAgain.
                do
                {
                    recordAgain = await this.LaunchCoreAsync().ConfigureAwait(false);
                }
                while (recordAgain && !this.isDisposed);
            }
            finally
            {
                // Release is skipped after disposal, and the catch covers the lock being disposed
                // between the check and the call.
                if (!this.isDisposed)
                {
                    try
                    {
                        this.launchLock.Release();
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                }
            }
        }

        private async Task<bool> LaunchCoreAsync()
        {
            var executablePath = GetExecutablePath();
            if (!File.Exists(executablePath))
            {
                throw new FileNotFoundException("Screen Recorder executable was not found.", executablePath);
            }

            // A fresh GUID per session gives each run its own pipe name, which the child receives
            // through its command-line arguments.
            var sessionId = Guid.NewGuid();
            var pipeName = ScreenRecorder2PipeNaming.GetPipeNameForCurrentProcess(sessionId);
            var launchArguments = new ScreenRecorder2LaunchArguments
            {
                PipeName = pipeName,
                SessionId = sessionId
            };

            // The generation is kept so an exit noticed right after Start is tied to this session
            // only.
            var sessionGeneration = this.sessionLifecycle.BeginSession();

            this.sessionCts = new CancellationTokenSource();
            var cancellationToken = this.sessionCts.Token;
            // Clears any earlier session's result before this session waits on the host.
            this.host.ResetSession();

            // Declared outside the try so the finally knows which steps actually ran and what
            // needs undoing.
            ManualResetEventSlim? childLaunchedEvent = null;
            JoinableTask? abandonedServerReceive = null;
            var projectWasHidden = false;
            RecordingCompletedArgs? completedSession = null;

            try
            {
                try
                {
                    childLaunchedEvent = new ManualResetEventSlim(false);
                    // The server side starts before the child exists so the pipe is there when the
                    // child connects; it holds off its connect timeout until childLaunchedEvent is
                    // set.
                    abandonedServerReceive = this.joinableTaskFactory.RunAsync(
                        () => this.AcceptConnectionAsync(pipeName, cancellationToken, childLaunchedEvent));

                    // Reading the current project and hiding the form both happen on the main
                    // thread.
                    await this.joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);
                    ApplySlideSize(launchArguments);

                    ProgramState.MainForm.HideSafe();
                    // Set only after the hide succeeds, so the finally re-shows the form only when
                    // it was hidden.
                    projectWasHidden = true;

                    this.childProcess = CreateChildProcess(executablePath, launchArguments);
                    this.childProcess.EnableRaisingEvents = true;
                    // Subscribed before Start so an exit right after launch still raises the
                    // event.
                    this.childProcess.Exited += this.OnChildProcessExited;
                    if (!this.childProcess.Start())
                    {
                        throw new InvalidOperationException("Failed to start Screen Recorder 2.");
                    }

                    // Covers a child that has already exited by the time Start returns.
                    if (this.childProcess.HasExited)
                    {
                        this.SignalSessionCancelledForGeneration(sessionGeneration);
                    }

                    Logger.LogInformation(
                        "Screen Recorder 2 child process {ProcessId} started. Waiting for pipe connection on {PipeName}.",
                        this.childProcess.Id,
                        pipeName);

                    // Lets the accept task start its connect timeout only now that the child is
                    // running.
                    childLaunchedEvent.Set();
                    // Returns when the host records an outcome or the session token is cancelled;
                    // cancellation surfaces as the OperationCanceledException caught below.
                    await this.host.SessionCompleted.WaitAsync(cancellationToken).ConfigureAwait(false);
                    // Only a successful outcome with arguments leads to an import; otherwise
                    // completedSession stays null and the method returns false.
                    if (this.host.TryGetCompletedResult(out var success, out var args) && success && args is not null)
                    {
                        Logger.LogInformation(
                            "Screen Recorder 2 session completed. RecordingName={RecordingName}, VideoPath={VideoPath}",
                            args.RecordingName,
                            args.VideoPath);
                        completedSession = args;
                    }
                }
                catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
                {
                }
            }
            finally
            {
                // Cancelling first makes the accept task and its RPC loop finish, so awaiting it
                // below does not hang.
                this.CancelSessionBestEffort();
                Exception? acceptFault = null;
                // Captured before awaiting the accept task and before cleanup calls
                // host.ResetSession, so the rethrow decision uses this session's state.
                var acceptFaultHadClientTerminalOutcome = this.host.HasClientTerminalOutcome;
                try
                {
                    if (abandonedServerReceive is not null)
                    {
                        try
                        {
                            // Cancellations from this session's token are expected; any other
                            // fault is kept in acceptFault instead of being thrown at once.
                            await abandonedServerReceive;
                        }
                        catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
                        {
                        }
                        catch (Exception exception)
                        {
                            acceptFault = exception;
                        }
                    }
                }
                finally
                {
                    childLaunchedEvent?.Dispose();

                    if (projectWasHidden)
                    {
                        // CancellationToken.None is used because the session token was cancelled
                        // above and would abort the switch to the main thread.
                        await this.joinableTaskFactory.SwitchToMainThreadAsync(CancellationToken.None);
                        ProgramState.MainForm.ShowSafe();
                        new Window(ProgramState.MainForm.Handle).Restore();
                    }

                    // Moves off the main thread, since cleanup can wait on the child for several
                    // seconds.
                    await TaskScheduler.Default;
                    await this.CleanupSessionAsync().ConfigureAwait(false);
                }

                // Runs only after the form is restored and the child cleaned up, so a rethrown
                // fault still leaves the UI shown.
                RethrowAcceptFaultUnlessClientTerminal(acceptFault, acceptFaultHadClientTerminalOutcome);
            }

            // The import's result is the record-again flag that drives LaunchAsync's loop.
            var import = completedSession is not null &&
                         await this.ImportCompletedRecordingAsync(completedSession, sessionId).ConfigureAwait(false);
            return import;
        }

        /// <summary>
        /// Rethrows with its original stack trace only when the client had not reported a terminal
        /// outcome. For example, a broken pipe after the client finished is dropped, while a
        /// connect timeout with no outcome is rethrown.
        /// </summary>
        internal static void RethrowAcceptFaultUnlessClientTerminal(
            Exception? acceptException,
            bool hadClientTerminalOutcome)
        {
            if (acceptException is not null && !hadClientTerminalOutcome)
            {
                ExceptionDispatchInfo.Capture(acceptException).Throw();
            }
        }

        private void OnChildProcessExited(object? sender, EventArgs e)
        {
            // Read as soon as the event fires, so a signal still queued for the main thread is
            // ignored once sessionLifecycle no longer reports that generation as current.
            var generationAtExit = this.sessionLifecycle.CurrentGeneration;
            // Process.Exited can arrive on a thread-pool thread; switch to the main thread before signalling.
            this.joinableTaskFactory.RunAsync(async () =>
            {
                await this.joinableTaskFactory.SwitchToMainThreadAsync();
                this.SignalSessionCancelledForGeneration(generationAtExit);
            }).Forget();
        }

        private void SignalSessionCancelledForGeneration(int generation)
        {
            // Drops signals from a session that is no longer current.
            if (!this.sessionLifecycle.IsCurrentGeneration(generation))
            {
                return;
            }

            // A normal exit after a result was recorded still signals, but logs no warning.
            if (!this.host.TryGetCompletedResult(out _, out _))
            {
                Logger.LogWarning("Screen Recorder 2 exited before the session completed.");
            }

            this.host.SignalSessionCancelled();
        }

        private async Task AcceptConnectionAsync(
            string pipeName,
            CancellationToken cancellationToken,
            ManualResetEventSlim childLaunchedEvent)
        {
            NamedPipeServerStream? stream = null;
            try
            {
                stream = ScreenRecorder2PipeFactory.CreateServerStream(pipeName);
                Logger.LogInformation("Screen Recorder 2 named pipe server created for {PipeName}.", pipeName);
                // Connecting starts right away so a client that connects before childLaunchedEvent
                // is set is not missed.
                var connectTask = stream.WaitForConnectionAsync(cancellationToken);

                // Avoid a race: connection may complete before the client PID is recorded.
                await Task.Run(
                    () =>
                    {
                        // No blanket join deadline: the worker may still be starting under CPU contention.
                        // Deadlock/cancel paths unblock via cancellationToken; pipe ConnectTimeout enforces client connect.
                        if (!childLaunchedEvent.Wait(Timeout.InfiniteTimeSpan, cancellationToken))
                        {
                            cancellationToken.ThrowIfCancellationRequested();
                        }
                    },
                    cancellationToken).ConfigureAwait(false);

                // The linked source fires on either the connection timeout or session
                // cancellation, and in both cases timeoutTask finishes before connectTask.
                using var connectionTimeoutCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
                connectionTimeoutCts.CancelAfter(ScreenRecorder2Connection.Timeout);
                var timeoutTask = Task.Delay(Timeout.InfiniteTimeSpan, connectionTimeoutCts.Token);
                if (await Task.WhenAny(connectTask, timeoutTask).ConfigureAwait(false) != connectTask)
                {
                    // The abandoned connect task is still awaited in the background, so its later
                    // fault is observed and logged.
                    _ = ObserveAbandonedConnectAsync(connectTask);
                    // Separates session cancellation, which rethrows as cancellation, from a real
                    // connection timeout.
                    cancellationToken.ThrowIfCancellationRequested();
                    throw new TimeoutException("Screen Recorder 2 did not connect to the pipe within the connection timeout.");
                }

                await connectTask.ConfigureAwait(false);
                Logger.LogInformation("Screen Recorder 2 connected on pipe {PipeName}.", pipeName);
                // Messages are MessagePack payloads with length-prefixed framing over the
                // connected pipe.
                using var serverFormatter = new MessagePackFormatter();
                serverFormatter.SetMessagePackSerializerOptions(ScreenRecorder2MessagePackDefaults.SerializerOptions);
                await using var serverHandler = new LengthHeaderMessageHandler(
                    stream.UsePipe(),
                    serverFormatter);
                using var jsonRpc = new JsonRpc(serverHandler);
                jsonRpc.AllowModificationWhileListening = true;
                // Incoming RPC work that needs the main thread goes through the same
                // JoinableTaskFactory the launcher uses.
                jsonRpc.JoinableTaskFactory = this.joinableTaskFactory;
                jsonRpc.ExceptionStrategy = ExceptionProcessing.ISerializable;
                // The child's calls land on the host, which records the session result and sets
                // SessionCompleted.
                jsonRpc.AddLocalRpcTarget(this.host);
                jsonRpc.StartListening();

                try
                {
                    // Finishes when the pipe closes or the connection ends; an error after the
                    // client's terminal outcome is treated as a normal close.
                    await jsonRpc.Completion.ConfigureAwait(false);
                }
                catch (Exception receiveException) when (this.host.HasClientTerminalOutcome)
                {
                    Logger.LogDebug(receiveException, "Screen Recorder 2 named pipe closed after session ended.");
                }
            }
            catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
            {
                // Wakes the SessionCompleted wait; LaunchCoreAsync swallows this rethrow because
                // its own token is cancelled.
                this.host.SignalSessionCancelled();
                throw;
            }
            catch (Exception exception)
            {
                Logger.LogError(exception, "Screen Recorder 2 named pipe session failed.");
                // Any other failure also wakes the wait, then reaches LaunchCoreAsync as
                // acceptFault.
                this.host.SignalSessionCancelled();
                throw;
            }
            finally
            {
                if (stream is not null)
                {
                    await stream.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Keeps an abandoned connect task's fault observed; cancellation is the expected end,
        /// since it is tied to the session token.
        /// </summary>
        private static async Task ObserveAbandonedConnectAsync(Task connectTask)
        {
            try
            {
                await connectTask.ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception exception)
            {
                Logger.LogDebug(exception, "Abandoned Screen Recorder 2 pipe connect completed after connection timeout.");
            }
        }

        private async Task CleanupSessionAsync()
        {
            // Shared by LaunchCoreAsync's finally and DisposeAsync; when TryBeginCleanup returns
            // false the other caller has the teardown and this returns.
            if (!this.sessionLifecycle.TryBeginCleanup())
            {
                return;
            }

            this.CancelSessionBestEffort();

            if (this.childProcess is not null)
            {
                // Unsubscribed first so a deliberate close does not raise a cancel signal through
                // OnChildProcessExited.
                this.childProcess.Exited -= this.OnChildProcessExited;
                try
                {
                    if (!this.childProcess.HasExited)
                    {
                        this.childProcess.CloseMainWindow();
                        // Asks the child to close its main window, and kills it only if it is
                        // still running after ChildCloseTimeout.
                        if (!await this.WaitForChildExitAsync(ChildCloseTimeout).ConfigureAwait(false))
                        {
                            Logger.LogWarning("Screen Recorder 2 did not exit after CloseMainWindow; forcing Kill.");
                            this.childProcess.Kill();
                            await this.WaitForChildExitAsync(ChildCloseTimeout).ConfigureAwait(false);
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Process calls can throw if the child exits mid-sequence; the failure is
                    // logged and cleanup continues.
                    Logger.LogDebug(exception, "Unable to close Screen Recorder 2 process.");
                }
            }

            this.DisposeSessionResources();
            this.sessionLifecycle.CompleteCleanup();
            this.host.ResetSession();
        }

        private void CancelSessionBestEffort()
        {
            try
            {
                // The source may already be disposed by earlier cleanup, so
                // ObjectDisposedException is ignored.
                this.sessionCts?.Cancel();
            }
            catch (ObjectDisposedException)
            {
            }
        }

        /// <summary>
        /// Synchronous variant used by Dispose; it kills without waiting for the exit.
        /// </summary>
        private void KillChildBestEffort()
        {
            if (this.childProcess is null)
            {
                return;
            }

            this.childProcess.Exited -= this.OnChildProcessExited;
            try
            {
                if (!this.childProcess.HasExited)
                {
                    this.childProcess.Kill();
                }
            }
            catch (Exception exception)
            {
                Logger.LogDebug(exception, "Unable to kill Screen Recorder 2 process during Dispose.");
            }
        }

        /// <summary>
        /// Nulling the fields lets the next session create new ones, and keeps later calls from
        /// touching disposed objects.
        /// </summary>
        private void DisposeSessionResources()
        {
            this.sessionCts?.Dispose();
            this.sessionCts = null;
            this.childProcess?.Dispose();
            this.childProcess = null;
        }

        /// <summary>
        /// Returns true if the child exits within the timeout and false when the timeout cancels
        /// the wait; callers check that childProcess is not null first.
        /// </summary>
        private async Task<bool> WaitForChildExitAsync(TimeSpan timeout)
        {
            using var timeoutCts = new CancellationTokenSource(timeout);
            try
            {
                await this.childProcess!.WaitForExitAsync(timeoutCts.Token).ConfigureAwait(false);
                return true;
            }
            catch (OperationCanceledException)
            {
                return false;
            }
        }

        private static string GetExecutablePath()
        {
            // Throws when the entry assembly location has no directory part.
            return Path.Combine(
                Path.GetDirectoryName(AssemblyEx.GetEntryAssemblyLocation()) ??
                throw new InvalidOperationException("Unable to resolve Storyline application directory."),
                ExecutableFileName);
        }

        private static Process CreateChildProcess(string executablePath, ScreenRecorder2LaunchArguments launchArguments)
        {
            // WorkingDirectory falls back to the executable path itself when it has no directory
            // part.
            var startInfo = new ProcessStartInfo
            {
                FileName = executablePath,
                UseShellExecute = false,
                WorkingDirectory = Path.GetDirectoryName(executablePath) ?? executablePath
            };

            // ArgumentList passes each argument separately, so values with spaces need no manual
            // quoting.
            foreach (var argument in launchArguments.ToCommandLineArguments())
            {
                startInfo.ArgumentList.Add(argument);
            }

            Logger.LogInformation(
                "Launching Screen Recorder 2 from {ExecutablePath} with arguments {Arguments}",
                executablePath,
                string.Join(' ', startInfo.ArgumentList));

            return new Process { StartInfo = startInfo };
        }

        /// <summary>
        /// Returns the service's RecordAgain flag on success. On failure it logs, reports silently,
        /// and tells the user the recording was not added, then returns false so the record-again
        /// loop stops.
        /// </summary>
        private async Task<bool> ImportCompletedRecordingAsync(RecordingCompletedArgs args, Guid sessionId)
        {
            try
            {
                var importDecision = await this.importService.ImportAsync(args, sessionId).ConfigureAwait(false);
                return importDecision.RecordAgain;
            }
            catch (Exception exception)
            {
                Logger.LogError(exception, "Importing the Screen Recorder 2 recording at {VideoPath} failed.", args.VideoPath);
                await Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(exception).ConfigureAwait(false);
            }

            // The file check runs off the main thread, then the message is shown back on it.
            await TaskScheduler.Default;
            var recordingFileExists = File.Exists(args.VideoPath);
            await this.joinableTaskFactory.SwitchToMainThreadAsync();
            await ScreenRecorder2ImportMessages.ShowNotAddedAsync(args.VideoPath, recordingFileExists).ConfigureAwait(false);

            return false;
        }

        /// <summary>
        /// Leaves SlideWidth and SlideHeight unset when no project is open or a dimension is not
        /// positive. For example, 1280x720 is passed through, while 0x720 launches without a size.
        /// </summary>
        private static void ApplySlideSize(ScreenRecorder2LaunchArguments launchArguments)
        {
            var project = StoryFile.CurrentProject;
            if (project is null)
            {
                Logger.LogInformation("No open project; launching Screen Recorder 2 without a slide size.");
                return;
            }

            var slideSize = project.Size;
            if (slideSize.Width <= 0 || slideSize.Height <= 0)
            {
                Logger.LogWarning(
                    "Project reported an unusable slide size {SlideWidth}x{SlideHeight}; launching Screen Recorder 2 without one.",
                    slideSize.Width,
                    slideSize.Height);
                return;
            }

            launchArguments.SlideWidth = slideSize.Width;
            launchArguments.SlideHeight = slideSize.Height;
        }
    }
}
