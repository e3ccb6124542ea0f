/*
 * Proxy settings section that exposes the username and a missing-credentials flag, takes the
 * password as a SecureString, clears custom settings and raises PasswordCleared.
 */
using Zaldaren.UserSettings;
using System;

namespace ElbeLia.Internal;

internal interface IProxySettingsSectionViewModel : ISettingsSectionViewModel
{
    event EventHandler PasswordCleared;

    string Username { get; }
    bool AreCredentialsMissing { get; }

    void SetPassword(System.Security.SecureString value);
    void ClearCustomSettings();
}
