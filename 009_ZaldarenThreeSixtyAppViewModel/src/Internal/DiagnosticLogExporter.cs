/*
 * Gathers diagnostic data into a temporary folder and packs it into a zip archive, off the calling
 * thread. ExportLogsAsync runs ExportLogs on the thread pool. ExportLogs picks a free archive
 * name, then calls thirteen step methods in a fixed order, each given the same temp folder path,
 * and reports progress and checks cancellation between steps. Every step goes through TryToLog,
 * which creates the target folder and, if the step's work throws, writes the exception text next
 * to the intended log, so the remaining steps still run. At the end, every file under the temp
 * folder is zipped into the chosen path.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Management.Automation;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Collections.Generic;
using Zaldaren.Diagnostics;
using Zaldaren.Doubles.Diagnostics;
using Zaldaren.Doubles.IO;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.App.ViewModel.Properties;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    /// <summary>
    /// Holds only the collaborators set in the constructor, all readonly, so nothing in this class
    /// changes from one export to the next.
    /// </summary>
    internal sealed class DiagnosticLogExporter : IDiagnosticLogExporter, Zaldaren.Diagnostics.IDiagnosticLogExporter
    {
        /// <summary>
        /// Subfolder of the temp folder for the tool and environment reports: DirectX, computer
        /// info, group policy, environment variables, folders, devices, products and updates.
        /// </summary>
        private const string SystemLogsDestinationDirectoryName = "system";
        /// <summary>
        /// Wildcard matching every file name, used both when copying logs and when listing the
        /// files to zip.
        /// </summary>
        private const string AllFilesSearchPattern = "*";
        private readonly IFileSystem fileSystem;
        private readonly IProcessFactory processFactory;
        private readonly ICrossPlatformZipFileCreator crossPlatformZipFileCreator;
        private readonly ILogsDirectory logsDirectory;
        private readonly IPathHelper pathHelper;
        private readonly IPowerPointVersionProvider powerPointVersionProvider;

        public DiagnosticLogExporter(
            IFileSystem fileSystem,
            IProcessFactory processFactory,
            ICrossPlatformZipFileCreator crossPlatformZipFileCreator,
            ILogsDirectory logsDirectory,
            IPathHelper pathHelper,
            IPowerPointVersionProvider powerPointVersionProvider)
        {
            this.fileSystem = fileSystem;
            this.processFactory = processFactory;
            this.crossPlatformZipFileCreator = crossPlatformZipFileCreator;
            this.logsDirectory = logsDirectory;
            this.pathHelper = pathHelper;
            this.powerPointVersionProvider = powerPointVersionProvider;
        }

        public async Task<string> ExportLogsAsync(
            string destinationDirectoryPath,
            string zipFilename,
            IProgress<int> progress,
            CancellationToken cancellationToken)
        {
            // The work is synchronous, so it is moved to the thread pool. The token given to
            // Task.Run only stops a start that is already cancelled; later cancellation is seen
            // between steps in ExportLogs.
            return await Task.Run(() => ExportLogs(destinationDirectoryPath, zipFilename, progress, cancellationToken), cancellationToken)
                .ConfigureAwait(continueOnCapturedContext: false);
        }

        private string ExportLogs(
            string destinationDirectoryPath,
            string zipFilename,
            IProgress<int> progress,
            CancellationToken cancellationToken)
        {
            // Stryker disable all
            var zipArchiveFilenameWithoutExtension = Path.GetFileNameWithoutExtension(zipFilename);
            var zipArchiveFilenameExtension = Path.GetExtension(zipFilename);
            // Numbering starts at 2, so the first alternative to an existing name reads as a
            // second copy.
            var i = 2;
            while (this.fileSystem.FileExists(Path.Combine(destinationDirectoryPath, zipFilename)))
            {
                // Each candidate is built from the original base name and extension. With logs.zip
                // and logs (2).zip present, the loop tries logs (2).zip and then settles on logs
                // (3).zip, rather than stacking suffixes.
                zipFilename = $"{zipArchiveFilenameWithoutExtension} ({i++}){zipArchiveFilenameExtension}";
            }
            // Stryker restore all

            var zipArchiveFilePath = Path.Combine(destinationDirectoryPath, zipFilename);
            // All steps write into this one folder, and everything found under it at the end goes
            // into the archive.
            var tempFolderPath = this.pathHelper.GetTempFolderFullName();

            // This order is the run order, and the array length is the denominator for progress.
            // Adding or removing a handler changes both the step count and every reported
            // percentage.
            var logExportStepHandlers = new Action<string>[]
            {
                this.Copy360LogsToTempFolder,                
                this.Copy360SystemLogsToTempFolder,
                this.CopyPowerPointVersionToTempFolder,
                this.CopyPresenterLogToTempFolder,
                this.CopyWindowsEventLogsToTempFolder,
                this.AddDirectXDiagnosticsLogToTempFolder,
                this.AddComputerInfoToTempFolder,
                this.AddGroupPolicyToTempFolder,
                this.AddEnvironmentVariablesToTempFolder,
                this.AddSpecialFoldersToTempFolder,
                this.AddDevicesToTempFolder,
                this.AddInstalledProductsToTempFolder,
                this.AddInstalledUpdatesToTempFolder
            };

            var stepNumber = 0;

            foreach (var logExportStepHandler in logExportStepHandlers)
            {
                // Each handler traps its own work's exceptions through TryToLog. Only a failure
                // outside that guard, such as creating a folder, escapes here and ends the export
                // before any archive exists.
                logExportStepHandler(tempFolderPath);

                // Checked after the step, so cancellation takes effect only once the running step
                // has finished, which may mean waiting on an external process. The
                // OperationCanceledException then leaves the task, and no zip is created.
                cancellationToken.ThrowIfCancellationRequested();

                if (progress != null)
                {
                    // stepNumber is counted only when progress is reported. With 13 steps, the
                    // first report is 1/13*100 ≈ 7.69, cast to 7, and the last is exactly 100.
                    var percentageComplete = Math.Min(((float)++stepNumber / logExportStepHandlers.Length) * 100, 100);

                    progress.Report((int)percentageComplete);
                }
            }

            // Reached only after every step has run without cancellation. The file list is
            // recursive, so the presenter, event-logs, system and 360-system-logs subfolders are
            // included.
            crossPlatformZipFileCreator.CreateFromFiles(
                tempFolderPath,
                fileSystem.DirectoryGetFiles(tempFolderPath, AllFilesSearchPattern, SearchOption.AllDirectories),
                zipArchiveFilePath);

            // This may differ from the requested name when a numbered name was chosen above.
            return zipArchiveFilePath;
        }

        private void Copy360LogsToTempFolder(string tempFolderPath)
        {
            // The 360-logs.log path is never written by this step; it only names
            // 360-logs-exception.log if copying fails. Only the top-level files of the logs
            // directory are copied, flat into the temp folder root, replacing any file with the
            // same name.
            this.TryToLog(
                Path.Combine(tempFolderPath, "360-logs.log"),
                logFilePath =>
                {
                    this.fileSystem
                        .DirectoryGetFiles(logsDirectory.Path, AllFilesSearchPattern, SearchOption.TopDirectoryOnly)
                        .ForEach(
                            filePath =>
                            {
                                this.fileSystem.FileCopy(
                                    filePath,
                                    Path.Combine(tempFolderPath, Path.GetFileName(filePath) ?? $"{Guid.NewGuid():N}.log"),
                                    overwrite: true);
                            });
                });
        }

        private void Copy360SystemLogsToTempFolder(string tempFolderPath)
        {
            this.TryToLog(
                Path.Combine(tempFolderPath, "360-system-logs.log"),
                logFilePath =>
                {
                    // The system logs location comes from a new SystemLogsDirectory, not from the
                    // injected ILogsDirectory.
                    var systemLogsDirectoryPath = new SystemLogsDirectory().Path;

                    this.fileSystem
                        .DirectoryGetFiles(systemLogsDirectoryPath, AllFilesSearchPattern, SearchOption.AllDirectories)
                        .ForEach(
                            filePath =>
                            {
                                // Subfolders are kept under a folder of their own, so files with the
                                // same name neither replace each other nor the app logs.
                                var destinationFilePath = Path.Combine(
                                    tempFolderPath,
                                    "360-system-logs",
                                    filePath.Substring(systemLogsDirectoryPath.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));

                                // Example: with a system logs folder C:\S and a file C:\S\a\b.log,
                                // the substring is \a\b.log, trimmed to a\b.log, giving
                                // <temp>\360-system-logs\a\b.log. Its folder is created for each
                                // file, because TryToLog only created the temp folder itself.
                                this.EnsureDirectoryExists(destinationFilePath);

                                this.fileSystem.FileCopy(
                                    filePath,
                                    destinationFilePath,
                                    overwrite: true);
                            });
                });
        }

        private void CopyPowerPointVersionToTempFolder(string tempFolderPath)
        {
            this.TryToLog(
                Path.Combine(tempFolderPath, "presenter", "powerpoint-version.log"),
                logFilePath =>
                {
                    var installedVersion = powerPointVersionProvider.GetInstalledVersion();

                    // A null, empty or whitespace version is written as the localized
                    // no-installation message, so a file is written in either case.
                    this.fileSystem.FileWriteAllText(
                        logFilePath,
                        string.IsNullOrWhiteSpace(installedVersion) ? Properties.Resources.NoPowerPointInstallationFound : installedVersion);
                });
        }

        private void CopyPresenterLogToTempFolder(string tempFolderPath)
        {
            this.TryToLog(
                Path.Combine(tempFolderPath, "presenter", "project.log"),
                destinationLogFilePath =>
                {
                    var sourceLogFilePath = Path.Combine(logsDirectory.PresenterPath, "project.log");

                    // A missing presenter log is not an error. The step ends without a file,
                    // although TryToLog has already created the presenter folder.
                    if (!this.fileSystem.FileExists(sourceLogFilePath))
                    {
                        return;
                    }

                    this.fileSystem.FileCopy(sourceLogFilePath, destinationLogFilePath, overwrite: true);
                });
        }

        private void CopyWindowsEventLogsToTempFolder(string tempFolderPath)
        {
            this.TryToLog(
                Path.Combine(tempFolderPath, "event-logs", "robocopy.log"),
                logFilePath =>
                {
                    // File names only. robocopy copies the ones found in the source folder into
                    // the event-logs folder.
                    var eventLogs = new[]
                    {
                        "OAlerts.evtx",
                        "ODiag.evtx",
                        "OSession.evtx",
                        "Application.evtx",
                        "HardwareEvents.evtx",
                        "Internet Explorer.evtx",
                        "System.evtx",
                        "Microsoft-Windows-Windows Defender%4Operational.evtx",
                    };

                    // Quotes the source, the destination and each file name. Joining with a
                    // quote-space-quote separator inside outer quotes yields "OAlerts.evtx"
                    // "ODiag.evtx" and so on, so names with spaces, such as Internet
                    // Explorer.evtx, stay single arguments. robocopy.log itself is not produced
                    // here; its path only supplies the destination folder and the exception file
                    // name.
                    var arguments =
                        $@"""{logsDirectory.WindowsEventLogsPath}"" ""{Path.GetDirectoryName(logFilePath)}"" ""{string.Join("\" \"", eventLogs)}""";

                    // The runas verb asks Windows to start robocopy elevated, which needs
                    // UseShellExecute set to true. WaitForExit then blocks the export until
                    // robocopy ends.
                    using (var process = this.processFactory.Create(
                        new ProcessStartInfo("robocopy.exe") { Arguments = arguments, UseShellExecute = true, Verb = "runas" }))
                    {
                        if (process.Start())
                        {
                            process.WaitForExit();
                        }
                    }
                });
        }

        private void AddDirectXDiagnosticsLogToTempFolder(string tempFolderPath)
        {
            this.TryToLog(
                Path.Combine(tempFolderPath, SystemLogsDestinationDirectoryName, "directx.log"),
                logFilePath =>
                {
                    // /t makes dxdiag write its text report to the given path, quoted in case it
                    // has spaces. Waiting for exit lets the report finish before later steps and
                    // the zip run.
                    var arguments = @"/whql:off /dontskip /t """ + logFilePath + @"""";

                    using (var process = this.processFactory.Create(new ProcessStartInfo("dxdiag.exe") { UseShellExecute = false, Arguments = arguments }))
                    {
                        if (process.Start())
                        {
                            process.WaitForExit();
                        }
                    }
                });
        }

        private void AddComputerInfoToTempFolder(string tempFolderPath)
        {
            this.TryToLog(
                Path.Combine(tempFolderPath, SystemLogsDestinationDirectoryName, "computer-info.log"),
                logFilePath =>
                {
                    using (var powerShellInstance = PowerShell.Create())
                    {
                        // Equivalent to the pipeline Get-ComputerInfo | Out-File -FilePath path
                        // -Width int.MaxValue. The maximal width stops Out-File from cutting or
                        // wrapping long lines at its default width.
                        powerShellInstance.AddCommand("Get-ComputerInfo").AddCommand("Out-File").AddParameter("FilePath", logFilePath).AddParameter(
                            "Width",
                            int.MaxValue).Invoke();
                    }
                });
        }

        private void AddGroupPolicyToTempFolder(string tempFolderPath)
        {
            this.TryToLog(
                Path.Combine(tempFolderPath, SystemLogsDestinationDirectoryName, "group-policy.log"),
                logFilePath =>
                {
                    using (var process = this.processFactory.Create(
                        new ProcessStartInfo
                        {
                            FileName = "gpresult.exe",
                            Arguments = "/z",
                            UseShellExecute = false,
                            RedirectStandardOutput = true,
                            CreateNoWindow = true
                        }))
                    {
                        // If Start reports that no process was started, no file is written.
                        if (!process.Start())
                        {
                            return;
                        }

                        // Standard output is read to the end before WaitForExit. Waiting first
                        // could block forever once gpresult fills the redirected output buffer.
                        this.fileSystem.FileWriteAllText(logFilePath, process.StandardOutput.ReadToEnd());

                        process.WaitForExit();
                    }
                });
        }

        private void AddEnvironmentVariablesToTempFolder(string tempFolderPath)
        {
            this.TryToLog(
                Path.Combine(tempFolderPath, SystemLogsDestinationDirectoryName, "environment-variables.log"),
                logFilePath =>
                {
                    // The key column is the longest variable name plus one. For example, keys PATH
                    // and TEMP give a width of 5, so lines read "PATH : value". With no variables
                    // at all, Max throws and TryToLog writes environment-variables-exception.log
                    // instead.
                    var columnWidth = Environment.GetEnvironmentVariables().OfType<DictionaryEntry>().Max(de => de.Key.ToString().Length) + 1;

                    this.fileSystem.FileWriteAllText(
                        logFilePath,
                        Environment.GetEnvironmentVariables()
                            .OfType<DictionaryEntry>()
                            .OrderBy(dictionaryEntry => dictionaryEntry.Key)
                            .Aggregate(new StringBuilder(), (stringBuilder, dictionaryEntry) => stringBuilder
                                .AppendLine($"{dictionaryEntry.Key.ToString().PadRight(columnWidth)}: {dictionaryEntry.Value}"))
                            .ToString());
                });
        }

        private void AddSpecialFoldersToTempFolder(string tempFolderPath)
        {
            this.TryToLog(
                Path.Combine(tempFolderPath, SystemLogsDestinationDirectoryName, "folders.log"),
                logFilePath =>
                {
                    // Same layout as the environment report, over the SpecialFolder values
                    // EnumHelper returns, sorted by name.
                    var columnWidth = EnumHelper.GetValues<Environment.SpecialFolder>().Max(specialFolder => specialFolder.ToString().Length) + 1;

                    // @formatter: off
                    this.fileSystem.FileWriteAllText(
                        logFilePath,
                        EnumHelper
                            .GetValues<Environment.SpecialFolder>()
                            .OrderBy(specialFolder => specialFolder.ToString())
                            .Select(specialFolder => (specialFolder, path: Environment.GetFolderPath(specialFolder, Environment.SpecialFolderOption.DoNotVerify)))
                            .Aggregate(new StringBuilder(), (stringBuilder, tuple) => stringBuilder.AppendLine(tuple.specialFolder.ToString().PadRight(columnWidth) + ": " + tuple.path))
                            .ToString());

                    // @formatter: on
                });
        }

        private void AddDevicesToTempFolder(string tempFolderPath)
        {
            this.TryToLog(
                Path.Combine(tempFolderPath, SystemLogsDestinationDirectoryName, "devices.log"),
                logFilePath =>
                {
                    using (var powerShellInstance = PowerShell.Create())
                    {
                        // Runs Get-PnpDevice -PresentOnly | Select-Object with five properties |
                        // Format-Table -AutoSize | Out-File. Only devices present now are listed,
                        // with columns sized to their content and lines not cut by width.
                        powerShellInstance
                            .AddCommand("Get-PnpDevice")
                            .AddParameter("PresentOnly")
                            .AddCommand("Select-Object")
                            .AddParameter("Property", new[] { "Name", "Status", "Class", "DeviceID", "Manufacturer" })
                            .AddCommand("Format-Table")
                            .AddParameter("AutoSize")
                            .AddCommand("Out-File")
                            .AddParameter("FilePath", logFilePath)
                            .AddParameter("Width", int.MaxValue).Invoke();
                    }
                });
        }

        private void AddInstalledProductsToTempFolder(string tempFolderPath)
        {
            // Win32_Product goes through the shared WMI writer into products.log under the system
            // folder.
            this.AddWmiQueryOutputToTempFolder("select * from Win32_Product", tempFolderPath, "products.log");
        }

        private void AddInstalledUpdatesToTempFolder(string tempFolderPath)
        {
            // Win32_QuickFixEngineering goes through the same writer into updates.log.
            this.AddWmiQueryOutputToTempFolder("select * from Win32_QuickFixEngineering", tempFolderPath, "updates.log");
        }

        private void AddWmiQueryOutputToTempFolder(string query, string tempFolderPath, string logFileName)
        {
            this.TryToLog(
                Path.Combine(tempFolderPath, SystemLogsDestinationDirectoryName, logFileName),
                logFilePath =>
                {
                    // Both the searcher and the result collection are disposed when the step ends,
                    // whether it succeeds or throws.
                    using (var managementObjectSearcher = new ManagementObjectSearcher(new ObjectQuery(query)))
                    using (var managementObjects = managementObjectSearcher.Get())
                    {
                        // The width is the longest property name across all returned objects plus
                        // one, so every block aligns to the same column. An empty result, or an
                        // object with no properties, makes Max throw and leaves only the
                        // -exception.log file.
                        var columnWidth = managementObjects.OfType<ManagementBaseObject>().Max(
                            managementBaseObject =>
                                managementBaseObject.Properties
                                    .OfType<PropertyData>()
                                    .Max(propertyData => propertyData.Name.Length)) + 1;

                        // @formatter:off
                        this.fileSystem.FileWriteAllText(
                            logFilePath,
                            managementObjects.OfType<ManagementBaseObject>().Aggregate(new StringBuilder(), (stringBuilder, managementBaseObject) =>
                            {
                                // Each object becomes one Name: Value line per property; a null
                                // value prints as empty text.
                                managementBaseObject.Properties
                                    .OfType<PropertyData>()
                                    .ForEach(
                                        propertyData => stringBuilder.AppendLine($"{propertyData.Name.PadRight(columnWidth)}: {propertyData.Value}"));
                                
                                // A blank line separates one object's block from the next.
                                return stringBuilder.AppendLine();

                            }).ToString());

                        // @formatter:on
                    }
                });
        }

        /// <summary>
        /// Wraps one step. The folder for logFilePath is made first, then the action receives that
        /// same path. Any exception from the action is written, as its full ToString text, to a
        /// sibling file with -exception.log in place of the extension, so devices.log becomes
        /// devices-exception.log. If writing that file also fails, the error is dropped.
        /// </summary>
        private void TryToLog(string logFilePath, Action<string> action)
        {
            // Outside the try, so a failure creating the folder is not recorded here and
            // propagates to ExportLogs.
            this.EnsureDirectoryExists(logFilePath);

            try
            {
                action(logFilePath);
            }
            catch (Exception exception)
            {
                try
                {
                    this.fileSystem.FileWriteAllText(
                        Path.Combine(Path.GetDirectoryName(logFilePath) ?? string.Empty, Path.GetFileNameWithoutExtension(logFilePath) + "-exception.log"),
                        exception.ToString());
                }
                catch // Stryker disable once Block
                {
                    // Intentionally ignore errors as this method is used to capture system state.
                }
            }
        }

        /// <summary>
        /// Takes a file path, not a folder path, and creates its parent so the file can then be
        /// written or copied there.
        /// </summary>
        private void EnsureDirectoryExists(string filePath)
        {
            this.fileSystem.CreateDirectory(Path.GetDirectoryName(filePath));
        }
    }
}
