/*
 * Describes the proxy configuration: a use-system flag, credentials, load, save, clear and
 * validate calls, and a WhenUpdated stream. The password is supplied as a function that returns a
 * SecureString, not as a stored string.
 */
using System;
using System.Reactive;
using System.Security;

namespace Zaldaren.ThreeSixty.App.ViewModel;

public interface IProxySettings
{
    IProxyValidationErrorLabel ProxyValidationErrorLabel { get; }

    bool UseSystem { get; set; }

    bool IsCustomSet { get; }

    string CustomSetMessage { get; }

    string Username { get; set; }

    Func<SecureString> PasswordFunc { get; set; }

    IObservable<Unit> WhenUpdated { get; }

    void Load();

    bool Save();

    void ClearCustomSettings();

    bool ValidateProxy();
}
