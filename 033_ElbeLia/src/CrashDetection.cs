using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Xml.Linq;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Diagnostics;
using Zaldaren.Doubles.Diagnostics;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using static Zaldaren.Windows.Forms.Instances;
using Microsoft.Win32;
using Zaldaren;
using Serilog;
using SerilogTracing;
using Process = System.Diagnostics.Process;

namespace ElbeLia;

/// <summary>
/// Detects an abnormal end of the previous session by leaving one session file per running process
/// and treating files whose process is gone as crashed sessions. Disposing deletes this process's
/// file, which marks a clean exit.
/// </summary>
public sealed class CrashDetection : IDisposable
{
    const string SessionFileName = "~$storyline-session";
    const string XmlDeclaration = "<?xml";
    const string SessionDataElementName = "SessionData";
    const string AssemblyVersionElementName = "assemblyversion";
    const string SessionIdElementName = "sessionid";
    const char Separator = '|';

    private readonly IBuildConfiguration buildConfiguration;
    private readonly IIdentification identification;
    private readonly IDebugger debugger;
    private readonly ILogger logger;
    private string currentSessionFile;

    private static string SharedLocalApplicationData => FileEnvironmentSettings.SharedLocalApplicationData;

    public CrashDetection(IBuildConfiguration buildConfiguration, IIdentification identification, IDebugger debugger, ILogger logger)
    {
        this.buildConfiguration = buildConfiguration;
        this.identification = identification;
        this.debugger = debugger;
        this.logger = logger;
    }

    public void TryDetect()
    {
        using Mutex mutex = new Mutex(false, SessionFileName);

        // The named mutex serialises detection across processes started together, so one cannot
        // delete or count a file another is writing. If it isn't acquired within five seconds,
        // detection is skipped for this session.
        if (!mutex.WaitOne(TimeSpan.FromSeconds(5)))
        {
            return;
        }

        try
        {
            // First detect if the previous session died unexpectedly:
            DetectIfCrashed();
            // Then start a new session file to monitor this one:
            WriteSessionFile();
            // Finally, listen for Windows shutting down and/or Storyline closing:
            SystemEvents.SessionEnding += SessionEnding;
        }
        catch (Exception exception)
        {
            logger.Fatal(exception, "Exception thrown while detecting crash!");
            exception.AddTag(ErrorReportTag.IgnoreEvent.ToHumanReadableString());
            Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(exception).Forget();
        }
        finally
        {
            // Releasing only happens after a successful WaitOne, because an early return skips the
            // try block.
            mutex.ReleaseMutex();
        }
    }

    /// <summary>
    /// When the user's session is ending and the project has unsaved changes, shutdown is cancelled
    /// and the close command runs instead. The session file stays in place until the app really
    /// closes.
    /// </summary>
    private void SessionEnding(object sender, SessionEndingEventArgs e)
    {
        // ReSharper disable once ConditionIsAlwaysTrueOrFalseAccordingToNullableAPIContract
        if (ProjectFile.Current is { IsDirty: true })
        {
            Command.GetCommand<CloseCommand>().Execute();
            e.Cancel = true;
            return;
        }

        // Close session early if they're hitting close (no need to wait until we're disposed):
        Dispose();
    }

    private static IList<string> GetSessionFiles()
    {
        // One session file per Storyline.exe process with only the PID in the filename, example:
        // "C:\Users\Public\AppData\Local\~$Storyline\~$storyline-session.42076"
        List<string> sessionFiles = new List<string>();
        IList<int> RunningProcesses()
        {
            using Process process = Process.GetCurrentProcess();
            // Processes are matched by name and then by PID. A file whose PID now belongs to an
            // unrelated process with a different name is therefore treated as orphaned.
            Process[] processes = Process.GetProcessesByName(process.ProcessName);
            List<int> pidList = processes.Select(process => process.Id).ToList();
            // https://docs.microsoft.com/en-us/dotnet/api/system.diagnostics.process.dispose?view=netframework-4.6.1#system_diagnostics_process_dispose
            foreach (Process current in processes)
            {
                current.Dispose();
            }
            return pidList;
        }
        if (Directory.Exists(SharedLocalApplicationData))
        {
            IList<int> runningProcesses = null;
            // Check if any session files are present for running processes:
            foreach (string file in Directory.GetFiles(SharedLocalApplicationData, $"{SessionFileName}.*"))
            {
                // The PID comes from the file extension, for example ".42076" gives 42076. Files
                // whose extension isn't numeric are ignored and never deleted.
                if (int.TryParse(Path.GetExtension(file).ReplaceIfPossible(".", ""), out int pid))
                {
                    // The process list is fetched lazily, once, and only if at least one session
                    // file with a numeric extension exists.
                    runningProcesses ??= RunningProcesses();
                    // If no running process exists for this session file, then it's an orphaned session file:
                    if (!runningProcesses.Contains(pid))
                    {
                        sessionFiles.Add(file);
                    }
                }
            }
        }
        return sessionFiles;
    }

    private void DetectIfCrashed()
    {
        // This has to run before WriteSessionFile. Otherwise this process's own new file could be
        // picked up, although its PID is running, so it wouldn't be reported.
        IList<string> sessionFiles = GetSessionFiles();
        if (sessionFiles.Count == 0)
        {
            // If there isn’t a session file present, you can assume everything is fine and nothing crashed last time.
            logger.Information("Last session closed properly.");
            return;
        }
        // If there is a session file present, then it's likely that the app crashed last time:
        ReadSessionFiles(sessionFiles);
        logger.Error("Last session did NOT close properly.");
    }

    private void WriteSessionFile()
    {
        if (!Directory.Exists(SharedLocalApplicationData))
        {
            // CreateDirectory is a no-op if the directory already exists. The check only avoids
            // the call.
            Directory.CreateDirectory(SharedLocalApplicationData);
        }

        Version assemblyVersion = AssemblyEx.GetEntryAssemblyVersion();
        using LoggerActivity activity = logger.StartActivity("WriteSessionFile");

        using Process process = Process.GetCurrentProcess();
        
        // Hidden session files have to include the current process id, used as the identifier:
        currentSessionFile = Path.Combine(SharedLocalApplicationData, $"{SessionFileName}.{process.Id}");
        
        // Include the session id this crash happened within:
        File.WriteAllText(currentSessionFile, $"{identification.SessionId}{Separator}{assemblyVersion}");
        // Developer builds leave the file visible for easier inspection. This reads the static
        // build configuration rather than the injected one.
        if (!Zaldaren.Configuration.Instances.BuildConfiguration.IsDeveloper)
        {
            FileInfo fileInfo = new FileInfo(currentSessionFile);
            fileInfo.Attributes |= FileAttributes.Hidden;
        }

        logger.Information("Session file was successfully written.");
    }

    private void ReadSessionFiles(IEnumerable<string> sessionFiles)
    {
        using LoggerActivity activity = logger.StartActivity("ReadSessionFiles");

        foreach (string sessionFile in sessionFiles)
        {
            try
            {
                logger.Information("Reading session file: {sessionFile}", sessionFile);

                // If reading or parsing throws, the exception is logged and the finally block
                // deletes the file. The remaining files in the list are still processed.
                string sessionFileContents = File.ReadAllText(sessionFile);
                (string sessionId, Version version) = ParseSessionFileContents(sessionFileContents);

                SendAnalytics(sessionId, version);
                logger.Information("Session crashed: {sessionData}", (sessionId, version));
            }
            catch (Exception exception)
            {
                logger.Error(exception, "Unable to read session file: {sessionFile}", sessionFile);
            }
            finally
            {
                CleanupSessionFile(sessionFile);
            }
        }
    }

    private void CleanupSessionFile(string sessionFilePath)
    {
        // Delete the old session file if reading it was successful:
        (bool success, Exception possibleDeleteException) = FileHelper.TryDeleteWithErrorHandling(sessionFilePath);
        // A failed delete with no exception attached is not reported.
        if (!success && possibleDeleteException != null)
        {
            possibleDeleteException.AddTag(ErrorReportTag.IgnoreEvent.ToHumanReadableString());
            Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(possibleDeleteException).Forget();
        }
    }

    private (string sessionId, Version version) ParseSessionFileContents(string fileContents)
    {
        try
        {
            // Legacy session files contain XML; current ones contain '{sessionId}|{version}'.
            if (fileContents.StartsWith(XmlDeclaration, StringComparison.OrdinalIgnoreCase))
            {
                return ParseLegacyXml(fileContents);
            }

            // Parse pipe-delimited contents: "{sessionId}|{version}"
            string[] parts = fileContents.Split(Separator);
            if (parts.Length != 2)
            {
                throw new ArgumentException("Unexpected contents in crash detection session file.");
            }

            string sessionId = parts[0];
            Version version = new Version(parts[1]);

            return (sessionId, version);
        }
        catch (Exception exception)
        {
            // Every parse failure is wrapped in this exception type, with the raw contents
            // included for diagnosis.
            throw new InvalidOperationException($"Encountered error trying to parse crash detection session file contents: '{fileContents}'", exception);
        }
    }

    private (string sessionId, Version version) ParseLegacyXml(string fileContents)
    {
        // Parse a legacy session file containing Xml:
        // <SessionData>\n<assemblyversion>42.0.0.0</assemblyversion>\n<sessionid>ea84addd-a18c-4b49-b25d-54d247b1aa53</sessionid>\n</SessionData>

        string sessionId = null;
        Version assemblyVersion = null;

        var doc = XDocument.Parse(fileContents);
        XElement data = doc.Element(SessionDataElementName);

        if (data != null)
        {
            XElement firstAssemblyVersionElement = data.Elements(AssemblyVersionElementName).FirstOrDefault();
            XElement firstSessionIdElement = data.Elements(SessionIdElementName).FirstOrDefault();
            if (firstAssemblyVersionElement != null)
            {
                assemblyVersion = new Version(firstAssemblyVersionElement.Value);
            }
            if (firstSessionIdElement != null)
            {
                sessionId = firstSessionIdElement.Value;
            }
        }
        // Both elements are required. A missing SessionData root ends up here too.
        if (sessionId == null || assemblyVersion == null)
        {
            throw new InvalidOperationException($"Unable to parse assembly version (value = '{assemblyVersion}') or session id (value = '{sessionId}') from legacy XML file.");
        }
        return (sessionId, assemblyVersion);
    }

    private void SendAnalytics(string sessionId, Version assemblyVersion)
    {
        IDictionary<string, object> CreateAnalyticProperties()
        {
            var analyticsProperties = new Dictionary<string, object>
            {
                { "crash-product-version", assemblyVersion },
                { "crash-product-version-string", assemblyVersion.ToString() },
                { "crash-session-id", sessionId }
            };
            return analyticsProperties;
        }

        // If we relaunch Storyline in debug mode, we don’t want to track crashes otherwise the crash count gets ridiculously high
        if (sessionId != null && !buildConfiguration.IsDeveloper && !debugger.IsAttached)
        {
            Zaldaren.Instances.Analytics.Track("crash-detected", CreateAnalyticProperties());
        }
    }

    public void Dispose()
    {
        // Storyline shut down properly (session was completed):
        logger.Information("Session closed properly.");
        // Dispose can run twice, early from SessionEnding and again later. The second call sees
        // the file already deleted. If TryDetect failed before the file was written, this receives
        // null.
        CleanupSessionFile(currentSessionFile);
        SystemEvents.SessionEnding -= SessionEnding;
        
        ((IDisposable)Zaldaren.Instances.AnalyticsSession)?.Dispose();
    }
}
