using System;
using System.Net;
using System.Security;

namespace Zaldaren.Configuration.Internal;

/// <summary>
/// The proxy credentials the user entered: the user name as text, the password encrypted for the
/// current user. When enabled, requests go through the system proxy with these credentials.
/// </summary>
internal sealed class ProxySettings : IProxySettings, IProxyProvider
{
    private const string EnabledSetting = @"Proxy\Enabled";
    private const string UsernameSetting = @"Proxy\Username";
    private const string PasswordSetting = @"Proxy\Password";

    private readonly ICommonSettings settings;
    private readonly IProtectData protectData;

    public ProxySettings(ICommonSettings settings, IProtectData protectData)
    {
        this.settings = settings;
        this.protectData = protectData;
    }

    public bool IsEnabled => bool.TryParse(settings.Read(EnabledSetting, bool.FalseString)?.ToString(), out var enabled) && enabled;

    public IWebProxy GetProxy()
    {
        var password = settings.Read(PasswordSetting, null) as string;
        var credentials = new NetworkCredential(GetCurrentUsername(), string.IsNullOrEmpty(password) ? new SecureString() : protectData.Unprotect(password));
        return new CredentialedWebProxy(WebRequest.GetSystemWebProxy(), credentials);
    }

    public void Enable(string username, SecureString password)
    {
        settings.Write(UsernameSetting, username);
        settings.Write(PasswordSetting, protectData.Protect(password));
        settings.Write(EnabledSetting, bool.TrueString);
    }

    public void Disable()
    {
        settings.Write(EnabledSetting, bool.FalseString);
        settings.Delete(UsernameSetting);
        settings.Delete(PasswordSetting);
    }

    public string GetCurrentUsername() => settings.Read(UsernameSetting, string.Empty)?.ToString() ?? string.Empty;
}
