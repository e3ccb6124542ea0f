// Stand-in for the Fireball licence client of the licensing runtime (assembly Zaldaren.Runtime) and its
// activation server, which are the maker's and not here: only the members that the deactivator (072,
// by name) and the video encoding UI (044) call. It keeps no activation and makes no key: the licence
// is never activated, the activation server cannot be reached and refuses every request, and nothing is
// held locally to clear. Each request is written as one line to the client's log,
// LocalApplicationData/Zaldaren/Fireball/Fireball.log, so that a run can be seen.
using System;
using System.Drawing;
using System.IO;

namespace Zaldaren.FireballClient;

/// <summary>The licence states the callers tell apart.</summary>
public enum LicenseState
{
    None,
    NotActivated,
    OK,
    Trial,
    IgnoreTrial,
    Full,
    Invalid,
    InvalidSoftwareKey,
    Revoked,
}

/// <summary>The licence client of the running program.</summary>
public sealed class Fireball
{
    public static Fireball Instance { get; } = new Fireball();

    private Fireball()
    {
    }

    /// <summary>The application IDs whose licences the client checks.</summary>
    public string[] ApplicationIDs { get; set; } = new string[0];

    public string ApplicationName { get; set; } = string.Empty;

    public Image AppImage { get; set; }

    public Icon AppIcon { get; set; }

    public Image AppNameImage { get; set; }

    /// <summary>No activation is kept: the licence is never activated.</summary>
    public LicenseState LicenseState => LicenseState.NotActivated;

    /// <summary>No key is kept.</summary>
    public string SerialNumber => string.Empty;

    /// <summary>The activation server is not here.</summary>
    public bool CanConnectToActivationServer() => false;

    /// <summary>Asks the activation server for the licence of the application IDs; it refuses, and the state stays as it is.</summary>
    public void DoLicensing() => Ask("activate " + string.Join(",", ApplicationIDs));

    /// <summary>Asks the activation server to register the product; it refuses.</summary>
    public void DoRegistrationDialog() => Ask("register " + string.Join(",", ApplicationIDs));

    /// <summary>Deactivates the running program's licence.</summary>
    public void DeactivateAndClear() => DeactivateAndClear(ApplicationName);

    /// <summary>
    /// Deactivates the licence of <paramref name="product"/> (the program's product enumeration, which
    /// the deactivator hands in by reflection): asks the activation server, which refuses, then clears
    /// what the client holds locally for the product, which is nothing.
    /// </summary>
    public void DeactivateAndClear(Enum product) => DeactivateAndClear(product.ToString());

    private void DeactivateAndClear(string product) => Ask("deactivate " + product + "; nothing held locally to clear");

    /// <summary>The update server is the maker's too: no update is known.</summary>
    public bool CheckForUpdates(string version, int currentTag, int currentBuild, bool force)
    {
        Ask("check for updates " + version + "." + currentTag + "." + currentBuild);
        return false;
    }

    public void ShowUpdates(string version, int currentTag, int currentBuild) => Ask("show updates " + version + "." + currentTag + "." + currentBuild);

    /// <summary>The activation server always refuses; the request and the refusal go to the log.</summary>
    private static void Ask(string request)
    {
        var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Zaldaren", "Fireball");
        Directory.CreateDirectory(folder);
        File.AppendAllText(Path.Combine(folder, "Fireball.log"), $"{DateTime.Now:u} {request}: refused by the activation server{Environment.NewLine}");
    }
}
