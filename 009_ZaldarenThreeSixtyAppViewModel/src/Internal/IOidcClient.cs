/*
 * Prepares an AuthorizeState for a redirect URI; the response data and that same state then become
 * a LoginResult.
 */
using IdentityModel.OidcClient;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal interface IOidcClient
{
    Task<AuthorizeState> PrepareSsoAsync(string redirectUri, object extraParameters = null);
    Task<LoginResult> ProcessResponseAsync(string data, AuthorizeState authorizeState);
}
