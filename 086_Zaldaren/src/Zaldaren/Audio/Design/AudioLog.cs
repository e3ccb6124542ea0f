/*
 * Appends timestamped audio editor messages to a log file under the shared application data
 * folder, but only when a common settings registry value is set. The registry is read once, and
 * the result is cached in two static flags for the life of the process.
 */
using System;
using System.IO;
using Zaldaren.Configuration;
using static Zaldaren.Windows.Forms.Instances;

namespace Zaldaren.Audio.Design
{
    public sealed class AudioLog
    {
        private static bool loggingenabled;
        private static bool loggingchecked;

        public static bool LoggingEnabled()
        {
            if (loggingchecked) return loggingenabled;
            loggingchecked = true;
            // Only the exact string "1" turns logging on.
            loggingenabled = (string)RegistryHelper.ReadFromCommonSettingsRegistryPath("AudioEditorLogging", "0") == "1";
            return loggingenabled;
        }

        public static void LogMessage(string msg)
        {
            if (!LoggingEnabled()) return;
            var appdata = Path.Combine(FileEnvironmentSettings.SharedApplicationData, "AudioEditor");
            Directory.CreateDirectory(appdata);
            var sw = File.AppendText(Path.Combine(appdata, "AudioEditor.log"));
            try
            {
                var logLine = string.Format("{0:G}: {1}.", DateTime.Now, msg);
                sw.WriteLine(logLine);
            }
            finally
            {
                // Closing in finally releases the file even if the write throws, so later calls
                // can append again.
                sw.Close();
            }
        }
    }
}
