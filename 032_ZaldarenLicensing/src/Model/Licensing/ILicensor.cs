using System.Windows.Forms;

namespace Zaldaren.Model.Licensing;

/// <summary>
///   Checks, activates and deactivates the licence of an <see cref="ILicensee" />; the UI it shows is
///   owned by the given window.
/// </summary>
public interface ILicensor
{
    bool IsInitialized { get; }

    bool CanActivate { get; }

    bool CanPurchase { get; }

    bool CanCheckForUpdates { get; }

    LicenseState LicenseState { get; }

    bool IsTeamAdmin { get; }

    /// <summary>
    ///   Checks the licence and may show UI; false when the product may not be used.
    /// </summary>
    bool Validate(IWin32Window parentWindow, ILicensee licensee);

    /// <summary>
    ///   Checks the licence without showing UI.
    /// </summary>
    bool ValidateSilently(ILicensee licensee);

    void Enforce(IWin32Window parentWindow, ILicensee licensee);

    void Activate(IWin32Window parentWindow, ILicensee licensee);

    void Deactivate(IWin32Window parentWindow, ILicensee licensee);

    void Register(IWin32Window parentWindow);

    bool CheckForUpdates(IWin32Window parentWindow, ILicensee licensee, bool forceCheckNow = false);

    void AcceptEula(IWin32Window parentWindow);
}
