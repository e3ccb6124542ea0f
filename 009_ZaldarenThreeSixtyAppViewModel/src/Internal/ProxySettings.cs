using System;
using System.Reactive;
using System.Reactive.Subjects;
using System.Security;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// The proxy part of the preferences page over the program's proxy settings: either the system's
/// proxy, or custom credentials (user name and password) that are validated before they are saved.
/// WhenUpdated fires after each saved or cleared change, so the sign-in client is rebuilt.
/// </summary>
internal sealed class ProxySettings : NotifyPropertyChangedSource, IProxySettings
{
    private readonly Configuration.IProxySettings proxySettings;
    private readonly IProxyValidator proxyValidator;
    private readonly Subject<Unit> whenUpdated = new Subject<Unit>();
    private bool useSystem = true;
    private string username = string.Empty;

    public ProxySettings(Configuration.IProxySettings proxySettings, IProxyValidator proxyValidator)
    {
        this.proxySettings = proxySettings;
        this.proxyValidator = proxyValidator;
    }

    public IProxyValidationErrorLabel ProxyValidationErrorLabel => proxyValidator;

    public bool UseSystem { get => useSystem; set => SetField(ref useSystem, value); }

    public bool IsCustomSet => !string.IsNullOrEmpty(proxySettings.GetCurrentUsername());

    public string CustomSetMessage => IsCustomSet ? string.Format(Properties.Resources.ProxyCredentialsSetFor, proxySettings.GetCurrentUsername()) : string.Empty;

    public string Username { get => username; set => SetField(ref username, value); }

    public Func<SecureString> PasswordFunc { get; set; }

    public IObservable<Unit> WhenUpdated => whenUpdated;

    public void Load()
    {
        Username = proxySettings.GetCurrentUsername() ?? string.Empty;
        UseSystem = !IsCustomSet;
        proxyValidator.Clear();
        NotifyPropertiesChanged(nameof(IsCustomSet), nameof(CustomSetMessage));
    }

    public bool Save()
    {
        if (UseSystem)
        {
            proxyValidator.Clear();
            return true;
        }

        if (!ValidateProxy())
        {
            return false;
        }

        proxySettings.Enable(Username, PasswordFunc());
        NotifyPropertiesChanged(nameof(IsCustomSet), nameof(CustomSetMessage));
        whenUpdated.OnNext(Unit.Default);
        return true;
    }

    public void ClearCustomSettings()
    {
        proxySettings.Disable();
        Username = string.Empty;
        UseSystem = true;
        proxyValidator.Clear();
        NotifyPropertiesChanged(nameof(IsCustomSet), nameof(CustomSetMessage));
        whenUpdated.OnNext(Unit.Default);
    }

    public bool ValidateProxy() => proxyValidator.Validate(Username, PasswordFunc?.Invoke());
}
