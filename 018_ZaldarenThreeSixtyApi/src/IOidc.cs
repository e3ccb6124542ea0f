/*
 * Holds the current access, ID and refresh tokens and the token endpoint. TokensRefreshed and
 * RefreshError take refresh outcomes, and observables expose token refreshes, configuration
 * changes and refresh errors.
 */
using System;
using System.Reactive;

namespace Zaldaren.ThreeSixty.Api
{
    public interface IOidc
    {
        IObservable<Unit> WhenTokensRefreshed { get; }

        IObservable<Unit> WhenConfigurationChanged { get; }

        IObservable<bool> WhenRefreshError { get; }

        string AccessToken { get; }

        string IdToken { get; }

        string RefreshToken { get; }

        string TokenEndpoint { get; }

        void TokensRefreshed (string accessToken, string refreshToken, string idToken = null);

        void RefreshError (bool isRefreshTokenExpired);
    }
}
