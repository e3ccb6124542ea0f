/*
 * Starts a helper process and connects to it over a local named pipe, and hands out unique names
 * for pipes and shared bitmaps. NewStream builds a quoted command line from IConnectionArguments
 * and calls LaunchCaptureApp. LaunchCaptureApp starts the process, forwards its output lines to
 * the caller's handler and waits up to Timeout for the pipe. A failed launch is retried once. The
 * pipe name is the InstanceName that the process also receives as --InstanceName.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Threading;

namespace Zaldaren.Capture.Model
{
    public static class Connection
    {
        public static readonly TimeSpan Timeout = TimeSpan.FromSeconds(5);

        public static string NewInstanceName(ConnectionType type)
        {
            return NewInstanceName(type.ToString());
        }

        public static string NewBitmapName()
        {
            return NewInstanceName("bitmap");
        }

        public static Stream NewStream(string processPath,
                                       IConnectionArguments connectionArguments)
        {
            // Type is written as its enum name, for example --Type=Recorder, and AddEventLog as
            // True or False.
            var arguments = new List<string>
                            {
                                string.Format("--Type={0}",
                                              connectionArguments.Type),
                                "--InstanceName=" +
                                connectionArguments.InstanceName,
                                "--ChannelId=" +
                                connectionArguments.ChannelId,
                                string.Format("--AddEventLog={0}",
                                              connectionArguments.AddEventLog),
                            };

            // Each argument is wrapped in double quotes and the arguments are joined with spaces;
            // shell execution must be off for standard output to be redirected.
            var processStartInfo = new ProcessStartInfo(processPath)
                                   {
                                       Arguments = string.Join(" ",
                                                               arguments
                                                                   .Select(
                                                                       arg =>
                                                                           "\"" +
                                                                           arg +
                                                                           "\"")),
                                       UseShellExecute = false,
                                       CreateNoWindow = false,
                                       RedirectStandardOutput = true
                                   };

            NamedPipeClientStream pipeClientStream;
            // Any exception from the first launch, including a connect timeout, leads to one retry
            // after a one second pause; an exception from the retry reaches the caller.
            try
            {
                pipeClientStream = LaunchCaptureApp(processStartInfo,
                                                    connectionArguments);
            }
            catch (Exception)
            {
                Thread.Sleep(1000);
                pipeClientStream = LaunchCaptureApp(processStartInfo,
                                                    connectionArguments);
            }

            if (!pipeClientStream.IsConnected)
            {
                throw new Exception(
                    "Failed to connect to Zaldaren.Capture.Adapter.App");
            }

            return pipeClientStream;
        }

        /// <summary>
        /// On success the caller owns the returned pipe; on failure the pipe is disposed, the
        /// process is killed if still running and disposed, and the connect exception is rethrown.
        /// </summary>
        static NamedPipeClientStream LaunchCaptureApp(
            ProcessStartInfo processStartInfo,
            IConnectionArguments connectionArguments)
        {
            var process = new Process { StartInfo = processStartInfo };
            process.OutputDataReceived += connectionArguments.OnOutputDataReceived;

            process.Start();
            process.BeginOutputReadLine();

            // Create Client Pipe
            var pipeClient = new NamedPipeClientStream(".",
                                                       connectionArguments.InstanceName,
                                                       PipeDirection.InOut,
                                                       PipeOptions.Asynchronous);

            // Connect to the server
            try
            {
                // Blocks for up to 5000 milliseconds and throws if no server pipe with that name
                // appears.
                pipeClient.Connect((int)Timeout.TotalMilliseconds);
            }
            catch
            {
                pipeClient.Dispose();
                // Errors from checking or killing the process are swallowed so that the connect
                // exception, not a cleanup error, is the one rethrown.
                try
                {
                    if (!process.HasExited)
                    {
                        process.Kill();
                    }
                }
                catch (Exception)
                {
                }
                process.Dispose();
                throw;
            }
            return pipeClient;
        }

        /// <summary>
        /// Holds the mutex only while the action runs; the finally releases it even when the action
        /// throws.
        /// </summary>
        public static void Protected(Mutex mutex,
                                     Action function)
        {
            try
            {
                mutex.WaitOne();
                function.Invoke();
            }
            finally
            {
                mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Joins a fixed prefix, the type name and a new GUID, then strips every dash. For type
        /// bitmap this gives the prefix, then _bitmap_, then the GUID as 32 hex digits, so each
        /// call yields a distinct name.
        /// </summary>
        static string NewInstanceName(string type)
        {
            return string.Format("Storyline_{0}_{1}", type, Guid.NewGuid())
                         .Replace("-", string.Empty);
        }
    }
}
