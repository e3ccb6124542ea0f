/*
 * Runs a cancellable login yielding an IdentityModel LoginResult, and can reopen the last
 * completed login's URI.
 */
using IdentityModel.OidcClient;
using System.Threading;
using System.Threading.Tasks;
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal interface IOidcLogin
{
    Task<LoginResult> BeginLoginAsync(CancellationToken cancellationToken);
    void OpenLastCompletedLoginUri();
}
