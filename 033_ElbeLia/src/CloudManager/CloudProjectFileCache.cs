using System.IO;
using System.Threading;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model.CloudProjects;
using Zaldaren.ThreeSixty.Remoting.Model;

namespace ElbeLia.CloudManager;

/// <summary>
/// Tells which project files are cloud project files, so saving one can upload it instead of
/// prompting for a cloud project to save it to.
/// </summary>
/// <remarks>
/// A file counts as cloud tracked when its path has the managed cloud project path shape and the
/// file is there, or when its cloud upload is happening right now. The managed path arithmetic
/// lives in <see cref="CloudProjectPaths"/>.
/// </remarks>
public sealed class CloudProjectFileCache
{
    /// <summary>
    /// Checked first on every match, so with Cloud Manager unavailable no file counts as cloud
    /// tracked, not even one being uploaded.
    /// </summary>
    private readonly IDesktopServiceConfiguration desktopServiceConfiguration;
    /// <summary>
    /// Covers files whose upload is under way, which count as tracked even before they exist on
    /// disk.
    /// </summary>
    private readonly CloudSaveTransition saveTransition;
    private string? lastFoundManagedFilePath;

    /// <summary>
    /// Initializes a new instance of the <see cref="CloudProjectFileCache"/> class.
    /// </summary>
    /// <param name="desktopServiceConfiguration">The Storyline configuration, the Cloud Manager
    /// gate for every match.</param>
    /// <param name="saveTransition">Project files whose cloud upload is happening right now
    /// (Save As in flight, preserved file being named), which are still cloud tracked before they
    /// exist on disk.</param>
    public CloudProjectFileCache(IDesktopServiceConfiguration desktopServiceConfiguration, CloudSaveTransition saveTransition)
    {
        this.desktopServiceConfiguration = desktopServiceConfiguration;
        this.saveTransition = saveTransition;
    }

    /// <summary>
    /// Returns where a cloud project's file lives for the given account, in the cloud projects
    /// data folder. The file isn't guaranteed to exist yet.
    /// </summary>
    public static string GetProjectFilePath(string userId, string projectId) =>
        CloudProjectPaths.GetManagedFilePath(CloudProjectPaths.GetAccountKey(userId), projectId);

    /// <summary>
    /// Whether a file path is a cloud project file of the account with the given user ID.
    /// </summary>
    /// <remarks>
    /// Only the path's own segments are inspected, the same way they're written, rather than
    /// asking the OS for the account's real folder.
    /// </remarks>
    public static bool IsAccountsFile(string filePath, string userId) =>
        !string.IsNullOrEmpty(userId)
        && CloudProjectPaths.TryParseManagedFilePath(filePath, out var accountKey, out _)
        && accountKey == CloudProjectPaths.GetAccountKey(userId);

    /// <summary>
    /// Whether a file path is a cloud project file and the file is there, returning its project
    /// ID if so.
    /// </summary>
    public static bool TryGetProjectId(string filePath, out string? projectId)
    {
        // The out value is reset to null when the file is missing, so callers never see a project
        // ID for a file that isn't there even though the path had the right shape.
        if (!TryGetManagedProjectId(filePath, out projectId) || !File.Exists(filePath))
        {
            projectId = null;
            return false;
        }
        return true;
    }

    /// <summary>
    /// Whether a file path is a cloud project file, returning its project ID if so.
    /// </summary>
    /// <remarks>
    /// Shape-only: no <see cref="File.Exists"/> check, so this still reports a match when the
    /// file is gone. Callers that need to know whether it's there use
    /// <see cref="TryGetProjectId"/> or the instance methods.
    /// </remarks>
    public static bool TryGetManagedProjectId(string filePath, out string? projectId) =>
        CloudProjectPaths.TryParseManagedFilePath(filePath, out _, out projectId);

    /// <summary>
    /// Whether a project file is cloud tracked and Cloud Manager is available to manage it.
    /// </summary>
    public bool IsCloudTracked(string filePath) =>
        desktopServiceConfiguration.IsCloudManagerAvailable
        && (TryGetManagedProjectId(filePath, out _) && WasManagedFileFound(filePath)
            || saveTransition.IsTransitioning(filePath));

    /// <summary>
    /// Whether a file path whose shape says it's a project is actually one, doing just the file
    /// check the shape test can't. The last file found is remembered, so asking about the same
    /// file again doesn't probe the disk. A file is remembered only once it's been found.
    /// </summary>
    private bool WasManagedFileFound(string filePath)
    {
        // The cache is read and written with volatile access because the check may be asked from
        // more than one thread; a stale or missing value only costs an extra disk probe.
        var cached = Volatile.Read(ref lastFoundManagedFilePath);
        if (cached is not null && PathHelper.PathsEqual(cached, filePath))
        {
            return true;
        }

        // A missing file is never remembered, so a file that appears later is found on the next
        // call without clearing anything.
        if (!File.Exists(filePath))
        {
            return false;
        }

        // Only one path is kept, so asking about two files in turn probes the disk each time; the
        // newest found file replaces the older one.
        Volatile.Write(ref lastFoundManagedFilePath, filePath);
        return true;
    }
}
