/*
 * A login result whose IsError is always true, carrying an optional error message to the base
 * class.
 */
using IdentityModel.OidcClient;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal sealed class TimeoutLoginResult : LoginResult
{
    public TimeoutLoginResult(string errorMsg = null) : base(errorMsg)
    {
    }

    public override bool IsError => true;
}
