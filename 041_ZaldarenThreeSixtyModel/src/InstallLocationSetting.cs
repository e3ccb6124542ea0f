using System.IO;
using Zaldaren.Configuration;

namespace Zaldaren.ThreeSixty.Model;

/// <inheritdoc />
public sealed class InstallLocationSetting : IInstallLocationSetting
{
    /// <summary>
    /// The key is read only from the local machine registry, so a per-user value with this name is
    /// ignored.
    /// </summary>
    private const string Name = "Install Root";
    private readonly IReadOnlySettings settings;

    /// <inheritdoc />
    public string InstallLocation
    {
        get
        {
            // A missing key returns empty rather than throwing, so callers must treat an empty
            // string as "not installed".
            if (!settings.Exists(Name, PreferredRegistry.LocalMachine))
            {
                return string.Empty;
            }

            // Someone may accidentally enter a trailing slash in the provided path.
            var installRootPath = settings.Read(Name, string.Empty, PreferredRegistry.LocalMachine).ToString()
                                          .TrimEnd(Path.DirectorySeparatorChar);

            // Only the root of the path has to exist, not the folder itself. For example,
            // "D:\Apps\Tool" is accepted whenever drive D: exists. Otherwise the result is empty.
            return IsInstallRootValid(installRootPath) ? installRootPath : string.Empty;
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="InstallLocationSetting" /> class.
    /// </summary>
    /// <param name="settings">
    /// The settings for getting the InstallRoot
    /// </param>
    public InstallLocationSetting(IReadOnlySettings settings) => this.settings = settings;

    // We want to check Path.IsPathRooted before calling Directory.Exists(Path.GetPathRoot)
    // as having an empty string being processed by them causes unwanted effects for our
    // settings tile. Combined conditional checks are safe, as Directory.Exists checking
    // wouldn't occur unless paths are rooted.
    private bool IsInstallRootValid(string installRootPath) =>
        !string.IsNullOrEmpty(installRootPath) && Path.IsPathRooted(installRootPath)
                                               && Directory.Exists(Path.GetPathRoot(installRootPath));
}
