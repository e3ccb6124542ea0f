/*
 * Backs the proxy section: it holds either the system-proxy choice or an explicit username and
 * password, tracks whether they differ from what was saved, and writes them through
 * IProxySettings. Load reads only the stored username; a non-empty one marks credentials as
 * already set (IsCustomSet), which turns UseSystem off and shows a message instead of asking
 * again. Edits to UseSystem, Username or the password recompute IsDirty and raise change notices
 * for AreCredentialsMissing and HasErrors. The password is a SecureString this model owns and
 * disposes whenever it is replaced, after a save, or on reload.
 */
using System;
using System.Threading.Tasks;
using System.Security;
using Zaldaren.Configuration;
using Zaldaren.UserSettings;
using Zaldaren.Resources.Properties;
namespace ElbeLia.Internal;

internal sealed class ProxySettingsSectionViewModel : NotifyPropertyChangedSource, IProxySettingsSectionViewModel
{
    /// <summary>
    /// Set by any username or password edit, or by clearing custom settings; cleared on load and
    /// save, and combined with the proxy-mode comparison in UpdateDirtyFromProxyMode.
    /// </summary>
    private bool areCredentialsDirty;

    private bool isDirty;

    private bool isCustomSet;

    private string? customSetMessage;

    private string? username;

    private SecureString? password;

    /// <summary>
    /// UseSystem as of the last load or save; IsDirty compares the live value against it.
    /// </summary>
    private bool persistedUseSystem;

    private bool useSystem;

    private readonly IProxySettings proxySettings;

    public event EventHandler? PasswordCleared;

    public SettingsGroup Group => SettingsGroup.Advanced;

    public string DisplayName => Resources.SettingsDialogProxy;

    public bool IsDirty
    {
        get => this.isDirty;
        private set => this.SetField(ref this.isDirty, value);
    }

    public bool RequiresRestart => false;

    public bool HasErrors => this.AreCredentialsMissing;

    public bool UseSystem
    {
        get => this.useSystem;
        set
        {
            if (this.SetField(ref this.useSystem, value))
            {
                this.UpdateDirtyFromProxyMode();
                this.UpdateCredentials();
            }
        }
    }

    public bool IsCustomSet
    {
        get => this.isCustomSet;
        private set
        {
            if (this.SetField(ref this.isCustomSet, value))
            {
                this.UpdateCredentials();
            }
        }
    }

    public string? CustomSetMessage
    {
        get => this.customSetMessage;
        private set => this.SetField(ref this.customSetMessage, value);
    }

    public string? Username
    {
        get => this.username;
        set
        {
            if (this.SetField(ref this.username, value))
            {
                this.areCredentialsDirty = true;
                this.UpdateDirtyFromProxyMode();
                this.UpdateCredentials();
            }
        }
    }

    /// <summary>
    /// Credentials are required only when the system proxy is off and none are stored. Example:
    /// UseSystem false, IsCustomSet false, Username "user" and no password typed gives true.
    /// </summary>
    public bool AreCredentialsMissing => !this.UseSystem && !this.IsCustomSet && (string.IsNullOrWhiteSpace(this.Username) || !(this.password?.Length > 0));

    public ProxySettingsSectionViewModel(IProxySettings proxySettings)
    {
        this.proxySettings = proxySettings;
    }

    public void Load()
    {
        var username = this.proxySettings.GetCurrentUsername();
        // The Username setter marks credentials dirty; that flag is reset below once the loaded
        // state is known.
        this.Username = username ?? string.Empty;
        this.IsCustomSet = !string.IsNullOrEmpty(this.Username);
        this.UseSystem = !this.IsCustomSet;
        this.persistedUseSystem = this.UseSystem;
        this.areCredentialsDirty = false;
        this.SetStoredPassword(null);
        this.CustomSetMessage = this.IsCustomSet
            ? string.Format(Resources.SettingsDialogProxyCredentialsSetFor, this.Username)
            : string.Empty;
        // Tells the bound view to empty its password box, because the stored password was just
        // discarded.
        this.PasswordCleared?.Invoke(this, System.EventArgs.Empty);
        // Reset last, because the property setters above recompute IsDirty as they run.
        this.IsDirty = false;
    }

    public bool Validate()
    {
        return !this.AreCredentialsMissing;
    }

    public Task<bool> SaveAsync()
    {
        if (this.UseSystem)
        {
            this.proxySettings.Disable();
        }
        else
        {
            // Credentials are already stored and were not cleared, so nothing is written and only
            // the saved baseline is reset.
            if (this.IsCustomSet)
            {
                this.persistedUseSystem = this.UseSystem;
                this.areCredentialsDirty = false;
                this.IsDirty = false;
                return Task.FromResult(true);
            }

            // A missing username or password returns false without changing any state.
            if (!this.Validate())
            {
                return Task.FromResult(false);
            }

            // Validation has confirmed a non-blank username and a non-empty password, which is why
            // both are passed without null checks.
            this.proxySettings.Enable(this.Username!, this.GetPassword());
        }

        this.persistedUseSystem = this.UseSystem;
        this.areCredentialsDirty = false;
        // Disposes the password copy once it has been handed to the settings.
        this.SetStoredPassword(null);
        this.IsDirty = false;
        return Task.FromResult(true);
    }

    public void Cancel()
    {
        this.Load();
    }

    public void ClearCustomSettings()
    {
        // Clearing IsCustomSet recomputes AreCredentialsMissing, so the section now asks for new
        // credentials.
        this.IsCustomSet = false;
        this.SetStoredPassword(null);
        this.PasswordCleared?.Invoke(this, System.EventArgs.Empty);
        this.areCredentialsDirty = true;
        this.UpdateDirtyFromProxyMode();
    }

    public void SetPassword(SecureString? value)
    {
        // Stores a copy because the view disposes its own instance right after this call.
        this.SetStoredPassword(value?.Copy());
        this.areCredentialsDirty = true;
        this.UpdateDirtyFromProxyMode();
    }

    private void UpdateCredentials()
    {
        this.NotifyPropertiesChanged(nameof(this.AreCredentialsMissing), nameof(this.HasErrors));
    }

    private void UpdateDirtyFromProxyMode()
    {
        this.IsDirty = this.UseSystem != this.persistedUseSystem || this.areCredentialsDirty;
    }

    private SecureString GetPassword()
    {
        return this.password!;
    }

    private void SetStoredPassword(SecureString? value)
    {
        // For the same instance, skipping avoids disposing the value that is about to be stored.
        if (ReferenceEquals(this.password, value))
        {
            return;
        }

        this.password?.Dispose();
        this.password = value;
        this.UpdateCredentials();
    }
}
