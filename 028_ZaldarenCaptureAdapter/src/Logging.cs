/*
 * Forwards the recorder engine's info, warning and error messages into the shared Capture logger,
 * tagging each with the managed thread id that raised it. Initialize wires the FBLog events once
 * per process. LoggingEnabled does nothing until Initialize has created fbLog. Each handler masks
 * floating-point exceptions again before it logs.
 */
using Zaldaren.Capture.Model;
using ValnoNo;
using Microsoft.Extensions.Logging;
using System.Threading;

namespace Zaldaren.Capture.Adapter
{
    internal static class Logging
    {
        private static bool isInitialized = false;
        private static FBLog fbLog;

        /// <summary>
        /// Sets the Capture logger and subscribes to the engine log once per process; later calls
        /// from other adapters keep the first logger.
        /// </summary>
        public static void Initialize(ILogger logger)
        {
            // The flag is set only after every subscription succeeds, so a throw part-way through
            // leaves it false and a later call repeats the setup.
            if (isInitialized)
            {
                return;
            }

            Loggers.Capture = logger;
            fbLog = new FBLog();
            fbLog.LogInfo += fbLog_LogInfo;
            fbLog.LogWarning += fbLog_LogWarning;
            fbLog.LogError += fbLog_LogError;
            FloatingPointUnit.Reset();
            isInitialized = true;
        }

        /// <summary>
        /// Handlers run on whatever thread the engine raises them from, which is why the thread id
        /// is part of the message.
        /// </summary>
        private static void fbLog_LogWarning(string logstr)
        {
            FloatingPointUnit.Reset();
            Loggers.Capture.LogWarning("Blueberry warning (thread {ManagedThreadId}): {BlueberryMessage}", Thread.CurrentThread.ManagedThreadId, logstr);
        }

        private static void fbLog_LogInfo(string logstr)
        {
            FloatingPointUnit.Reset();
            Loggers.Capture.LogInformation("Blueberry info (thread {ManagedThreadId}): {BlueberryMessage}", Thread.CurrentThread.ManagedThreadId, logstr);
        }

        private static void fbLog_LogError(string logstr)
        {
            FloatingPointUnit.Reset();
            Loggers.Capture.LogError("Blueberry error (thread {ManagedThreadId}): {BlueberryMessage}", Thread.CurrentThread.ManagedThreadId, logstr);
        }

        /// <summary>
        /// Reads false and ignores writes until Initialize has run.
        /// </summary>
        public static bool LoggingEnabled
        {
            get { return fbLog?.Enabled ?? false; }
            set
            {
                if (fbLog != null)
                {
                    fbLog.Enabled = value;
                }
            }
        }
    }
}
