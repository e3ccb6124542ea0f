/*
 * Holds the current OIDC tokens and token endpoint and announces changes through three Rx subjects
 * exposed as observables. TokensRefreshed and UpdateConfiguration overwrite the held values and
 * emit on their subjects, and RefreshError only emits. The class implements both the internal and
 * the Api IOidc interfaces.
 */
using System;
using System.Reactive;
using System.Reactive.Subjects;

namespace Zaldaren.ThreeSixty.Core.Internal;

internal sealed class Oidc : IOidc, Api.IOidc
{
    private readonly Subject<Unit> tokensRefreshedSubject;
    private readonly Subject<Boolean> refreshErrorSubject;
    private readonly Subject<Unit> configurationChangedSubject;

    public IObservable<Unit> WhenTokensRefreshed { get; }

    public IObservable<Unit> WhenConfigurationChanged { get; }

    public IObservable<Boolean> WhenRefreshError { get; }

    public String? AccessToken { get; private set; }

    public String? RefreshToken { get; private set; }

    public String? IdToken { get; private set; }

    public String? TokenEndpoint { get; private set; }

    public Oidc()
    {
        this.tokensRefreshedSubject = new Subject<Unit>();
        // Each subject is exposed only as IObservable, so outside code can subscribe but not emit.
        WhenTokensRefreshed = this.tokensRefreshedSubject;
        this.refreshErrorSubject = new Subject<Boolean>();
        WhenRefreshError = this.refreshErrorSubject;
        this.configurationChangedSubject = new Subject<Unit>();
        WhenConfigurationChanged = this.configurationChangedSubject;
    }

    /// <summary>
    /// Rx subjects throw ObjectDisposedException on OnNext after disposal, so no method that emits
    /// should run after this.
    /// </summary>
    public void Dispose()
    {
        this.tokensRefreshedSubject.Dispose();
        this.refreshErrorSubject.Dispose();
        this.configurationChangedSubject.Dispose();
    }

    public void TokensRefreshed(String accessToken, String refreshToken, String? idToken = null)
    {
        this.AccessToken = accessToken;
        this.RefreshToken = refreshToken;
        // A null idToken keeps the previously held IdToken instead of clearing it.
        this.IdToken = idToken ?? this.IdToken;
        this.tokensRefreshedSubject.OnNext(Unit.Default);
    }

    public void RefreshError(Boolean isRefreshTokenExpired) => this.refreshErrorSubject.OnNext(isRefreshTokenExpired);

    public void UpdateConfiguration(String accessToken, String idToken, String refreshToken, String tokenEndpoint)
    {
        // Static Equals compares strings by value and handles nulls, so a repeat of the same four
        // values emits nothing.
        if (Equals(this.AccessToken, accessToken) && Equals(this.IdToken, idToken) && Equals(this.RefreshToken, refreshToken) && Equals(this.TokenEndpoint, tokenEndpoint)) { return; }

        this.AccessToken = accessToken;
        this.IdToken = idToken;
        this.RefreshToken = refreshToken;
        this.TokenEndpoint = tokenEndpoint;
        this.configurationChangedSubject.OnNext(Unit.Default);
    }

    /// <summary>
    /// IdToken is left as it is, and the change event fires even if the values were already null.
    /// </summary>
    public void Clear()
    {
        this.TokenEndpoint = null;
        this.AccessToken = null;
        this.RefreshToken = null;
        this.configurationChangedSubject.OnNext(Unit.Default);
    }
}
