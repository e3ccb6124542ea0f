using System;
using System.Threading;
using System.Threading.Tasks;
using IdentityModel.OidcClient;
using Serilog;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// One browser sign-in: the listener gives the redirect address, the OIDC client prepares the
/// authorize request for it, the browser opens it, and the callback's data is checked against the
/// request's state and exchanged for tokens.
/// </summary>
internal sealed class OidcLogin : IOidcLogin
{
    private readonly IOidcLoopbackListener listener;
    private readonly IOidcClient oidcClient;
    private readonly IUrlHandler urlHandler;
    private readonly ILogger logger;
    private Uri lastLoginUri;

    public OidcLogin(IOidcLoopbackListener listener, IOidcClient oidcClient, IUrlHandler urlHandler, ILogger logger)
    {
        this.listener = listener;
        this.oidcClient = oidcClient;
        this.urlHandler = urlHandler;
        this.logger = logger;
    }

    public async Task<LoginResult> BeginLoginAsync(CancellationToken cancellationToken)
    {
        var (redirectUri, callback) = listener.StartListening(cancellationToken);
        AuthorizeState authorizeState;
        try
        {
            authorizeState = await oidcClient.PrepareSsoAsync(redirectUri).ConfigureAwait(false);
        }
        catch (Exception e)
        {
            throw new OidcClientException("Unable to prepare the sign-in request", e);
        }

        lastLoginUri = new Uri(authorizeState.StartUrl);
        logger.Information("Opening browser for sign-in");
        urlHandler.Open(lastLoginUri, false);

        string data;
        try
        {
            data = await callback.ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
            return new CanceledLoginResult("The sign-in was canceled");
        }
        catch (TimeoutException e)
        {
            return new TimeoutLoginResult(e.Message);
        }

        return await oidcClient.ProcessResponseAsync(data, authorizeState).ConfigureAwait(false);
    }

    public void OpenLastCompletedLoginUri()
    {
        if (lastLoginUri != null)
        {
            urlHandler.Open(lastLoginUri, false);
        }
    }
}
