/*
 * Checks at startup how much space is free on the drive holding the shared local application data
 * path. Below 1 GB, it logs a warning and shows a message box with the free amount. The free-space
 * lookup is a delegate that may return null, and in that case nothing is shown. The public
 * constructor uses FileHelper.GetDiskFreeSpaceSafe for this lookup. Any exception is logged as a
 * warning and does not propagate out of WarnIfLow.
 */
using System;
using Zaldaren;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Windows.Forms.Configuration;
using Serilog;
using ElbeLia.Properties;
using IMessageBox = Zaldaren.Windows.Forms.IMessageBox;

namespace ElbeLia.Internal
{
    /// <summary>
    /// Warns the user at startup when the drive hosting the data paths is low on
    /// free space.
    /// </summary>
    public sealed class LowDiskSpaceStartupWarning
    {
        /// <summary>
        /// Equals 1,073,741,824 bytes. A drive with exactly this much free space passes, because
        /// the check uses &gt;=.
        /// </summary>
        internal const long MinimumFreeSpaceBytes = 1024L * 1024L * 1024L; // 1 GB

        private readonly IFileEnvironmentSettings fileEnvironmentSettings;
        private readonly IMessageBox messageBox;
        private readonly ILogger logger;
        private readonly Func<string, long?> getDiskFreeSpace;

        public LowDiskSpaceStartupWarning(IFileEnvironmentSettings fileEnvironmentSettings, IMessageBox messageBox, ILogger logger)
            : this(fileEnvironmentSettings, messageBox, logger, FileHelper.GetDiskFreeSpaceSafe)
        {
        }

        internal LowDiskSpaceStartupWarning(IFileEnvironmentSettings fileEnvironmentSettings, IMessageBox messageBox, ILogger logger, Func<string, long?> getDiskFreeSpace)
        {
            this.fileEnvironmentSettings = fileEnvironmentSettings;
            this.messageBox = messageBox;
            this.logger = logger.ForContext<LowDiskSpaceStartupWarning>();
            this.getDiskFreeSpace = getDiskFreeSpace;
        }

        public void WarnIfLow()
        {
            try
            {
                string dataPath = fileEnvironmentSettings.SharedLocalApplicationData;
                // A null result means the free space could not be determined, and it is treated
                // the same as having enough space.
                long? freeSpace = getDiskFreeSpace(dataPath);

                if (freeSpace == null || freeSpace.Value >= MinimumFreeSpaceBytes)
                {
                    return;
                }

                this.logger.Warning(
                    "Low disk space detected at startup: {FreeSpaceBytes} bytes free on the drive containing {Path}",
                    freeSpace.Value,
                    dataPath);

                // BytesToString turns the byte count into a readable size, which is then inserted
                // into the localized warning text. Only an OK button is offered.
                this.messageBox.ShowWarning(
                    string.Format(Resources.LowDiskSpaceStartupWarning, CommonUtils.BytesToString(freeSpace.Value)),
                    System.Windows.Forms.MessageBoxButtons.OK);
            }
            catch (Exception exception)
            {
                this.logger.Warning(exception, "Failed to check available disk space at startup");
            }
        }
    }
}
