/*
 * Login result that always reports IsError as true and carries an optional error message.
 */
using IdentityModel.OidcClient;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal sealed class CanceledLoginResult : LoginResult
{
    public CanceledLoginResult(string errorMsg = null) : base(errorMsg)
    {
    }

    public override bool IsError => true;
}
