using System;
using System.Globalization;

namespace Zaldaren.Diagnostics
{
    /// <summary>
    /// The default log folders: the user's (LocalApplicationData\Zaldaren\360\Logs), the machine's
    /// (CommonApplicationData\Zaldaren\360\Logs), the Presenter's and Windows' event logs.
    /// </summary>
    public sealed class LogsDirectory : ILogsDirectory
    {
        private const string ZaldarenDirectoryName = "Zaldaren";
        private const string LogsDirectoryName = "Logs";

        /// <summary>
        /// The product folder under Zaldaren in the application data folders.
        /// </summary>
        public static string AppDataDirectoryName => 360.ToString(CultureInfo.InvariantCulture);

        /// <summary>The process's own logs: the user's folder.</summary>
        public string Path => UserPath;

        public string MachinePath =>
            System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ZaldarenDirectoryName, AppDataDirectoryName, LogsDirectoryName);

        public string UserPath =>
            System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ZaldarenDirectoryName, AppDataDirectoryName, LogsDirectoryName);

        public string PresenterPath =>
            System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ZaldarenDirectoryName, "Presenter", LogsDirectoryName);

        public string WindowsEventLogsPath =>
            System.IO.Path.Combine(Environment.SystemDirectory, "winevt", LogsDirectoryName);
    }
}
